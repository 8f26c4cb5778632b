/*
 * Runs a formula analysis in two phases that share state through result.InternalSettings.
 * DoAnnounce binds input series and lists to "fx:" aliases and parses each output channel's
 * expression. It then validates the channels, creates their output calculation results with titles
 * and metadata, and leaves an InternalData instance behind. DoCalculate must run afterwards: it
 * evaluates every valid formula in parallel against the aliased observations, widens the calendar
 * to cover all results, and builds the output Series. It then marks the InternalData as calculated
 * and clears it, so a repeated DoCalculate does nothing until the next announcement. Problems are
 * mostly recorded as ErrorMessage strings on channels and results rather than thrown.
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
using ZallaRen.Channel;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Translations;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries.DataService;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.Translations;
using ZallaRen.UsageStatistics;

using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.Analyses.Formula
{
    public partial class FormulaAnalysis : IAnalysis
    {
        /// <summary>
        /// One configured output channel together with its loaded FormulaChannelProperties and the
        /// state built for it during announcement. That state includes the parse result, the
        /// identifiers the expression references, and every calculation result created for it: one
        /// result for a plain channel, or one per list item for a list channel.
        /// </summary>
        private sealed class InternalFormulaChannel : FormulaChannel
        {
            public InternalFormulaChannel(AnalysisChannelProperties analysisProperties, IConverter converter)
                : base(analysisProperties)
            {
                // Properties starts empty and is then filled from the channel record through the
                // converter, so it reflects the stored settings at construction time.
                Properties = new FormulaChannelProperties();
                analysisProperties.LoadRecord(Properties, converter);
            }

            public FormulaChannelProperties Properties { get; }

            /// <summary>
            /// For a plain channel this is the single overall result that ValidateChannels or
            /// CreateCalculationResults added. For a list channel it is the first item result, and
            /// it is null while nothing has been added.
            /// </summary>
            public ChannelCalculationResult ChannelCalculationResult => ChannelCalculationResults.FirstOrDefault();
            public List<ChannelCalculationResult> ChannelCalculationResults { get; } = new List<ChannelCalculationResult>();

            public ParsedFormula ParsedFormula { get; set; }

            /// <summary>
            /// Only syntaxTree and itemIdentifier are read in this class: the parse-tree node where
            /// a name occurs and the identifier it resolves to. The same alias can appear several
            /// times with different nodes.
            /// </summary>
            public IReadOnlyCollection<(IParseTree syntaxTree, ItemIdentifier itemIdentifier, bool isCached,
                (IParseTree syntaxTree, ItemIdentifier itemIdentifier)[] documentPath)> ExpressionIdentifiers { get; set; }

            /// <summary>
            /// Set by ValidateChannels when the description mode is CustomDescriptionFromAlias;
            /// GenerateMetadata copies it as the base metadata for that channel.
            /// </summary>
            public MetaAttributeCollection DescriptionEntityMetadata { get; set; }

            /// <summary>
            /// Drops the parse and metadata references once calculation is done.
            /// ChannelCalculationResults is kept because those objects are also stored in the
            /// CalculationResult.
            /// </summary>
            internal void ClearInternalData()
            {
                ParsedFormula = null;
                ExpressionIdentifiers = null;
                DescriptionEntityMetadata = null;
            }
        }

        /// <summary>
        /// Working state that DoAnnounce stores in result.InternalSettings and DoCalculate reads
        /// back through a cast; it lives only between the two phases.
        /// </summary>
        private sealed class InternalData : FormulaInternalData
        {
            /// <summary>
            /// The announced channels that had no error when announcement finished. It is null
            /// rather than empty when there are none, and DoCalculate relies on that null check.
            /// </summary>
            public List<InternalFormulaChannel> CalculationTasks { get; set; }
            /// <summary>
            /// Case-insensitive map from normalized alias to alias channel; when aliases collide,
            /// the first one wins.
            /// </summary>
            public Dictionary<string, FormulaAliasChannel> AliasChannelMap { get; set; }
            public bool IsCalculated { get; set; }
            /// <summary>
            /// Keyed by output channel id. It holds the intermediates returned by EvaluateMetadata
            /// for list channels and is passed back into EvaluateLists and Evaluate so list
            /// evaluation can reuse them.
            /// </summary>
            public Dictionary<string, Dictionary<IParseTree, object>> ListIntermediate { get; private set; } = new Dictionary<string, Dictionary<IParseTree, object>>();

            /// <summary>
            /// Sets IsCalculated first so that any later DoCalculate call on this object returns
            /// early. All collections become null afterwards, so nothing may read them after this
            /// call.
            /// </summary>
            internal void ClearInternalData()
            {
                IsCalculated = true;

                if (CalculationTasks != null)
                {
                    foreach (var calculationTask in CalculationTasks)
                    {
                        calculationTask.ClearInternalData();
                    }
                }
                
                CalculationTasks = null;
                AliasChannelMap = null;
                ListIntermediate = null;
            }
        }

        /// <summary>
        /// Progress weights for the four trackers: parsing and the final step of announcement, then
        /// evaluation and the final step of calculation. Together the four values add up to 100.
        /// </summary>
        private const int ProgressParseExpressions = 48;
        private const int ProgressAnnounceFinal = 2;
        private const int ProgressEvaluation = 48;
        private const int ProgressCalculateFinal = 2;

        /// <summary>
        /// A single static instance shared by every FormulaAnalysis; AnalysisInformation returns
        /// that same object.
        /// </summary>
        public static FormulaAnalysisInformation FormulaAnalysisInformation { get; } = new FormulaAnalysisInformation();
        public IAnalysisInformation AnalysisInformation => FormulaAnalysisInformation;
        /// <summary>
        /// Announcement here reads only metadata, descriptions and list structure; no series
        /// observations are read before DoCalculate.
        /// </summary>
        public bool NeedDataForAnnouncement => false;

        private readonly ILogger m_logger;
        private readonly IConverter m_converter;
        private readonly IClock m_clock;
        private readonly IEntityDefinitionCollectionSource m_entityDefinitionCollectionSource;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly FormulaProvider m_formulaProvider;
        private readonly IBuiltInFunctionProvider m_builtInFunctionProvider;
        private readonly IDbLanguageAccessor m_dbLanguageAccessor;

        public FormulaAnalysis(ILogger logger, IConverter converter, IUsageCounter usageCounter, IClock clock,
            IEntityDefinitionCollectionSource entityDefinitionCollectionSource, ITitleGenerator titleGenerator, FormulaProvider formulaProvider,
            IBuiltInFunctionProvider builtInFunctionProvider, IDbLanguageAccessor dbLanguageAccessor)
        {
            m_logger = logger;
            m_converter = converter;
            m_clock = clock;
            m_entityDefinitionCollectionSource = entityDefinitionCollectionSource;
            m_titleGenerator = titleGenerator;
            m_formulaProvider = formulaProvider;
            m_builtInFunctionProvider = builtInFunctionProvider;
            m_dbLanguageAccessor = dbLanguageAccessor;
            // The usage counter is bumped once for each constructed analysis instance, not once
            // per calculation.
            usageCounter.Increment("Framework.Analysis.Formula");
        }

        /// <summary>
        /// First phase. It rebuilds the result's channels and metadata and prepares the
        /// InternalData for DoCalculate. It always returns true; failures are rethrown after the
        /// internal state has been removed.
        /// </summary>
        public async Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties,
            CalculationResult inputData, CalculationResult result)
        {
            // When no input time series has changed, the previous result and its InternalSettings
            // are left untouched. After an earlier calculation, IsCalculated is therefore still
            // set and DoCalculate becomes a no-op.
            if (!analysisProperties.HasSomeTimeSeriesChanged(inputData, result))
            {
                return true;
            }

            using (var parseExpressionTracker = new ProgressReportTracker(coordinator, taskId, ProgressParseExpressions))
            using (var announceOverallTracker = new ProgressReportTracker(coordinator, taskId, ProgressAnnounceFinal) { Steps = 1 })
            {
                try
                {
                    // The result is wiped and a fresh InternalData is attached before anything
                    // else. The catch block below can then always reset InternalSettings, whatever
                    // step failed.
                    result.ClearAll();
                    result.InitiateForNewData(analysisProperties, inputData.VariableLookup);
                    var internalData = new InternalData();
                    result.InternalSettings = internalData;

                    var properties = new FormulaProperties();
                    analysisProperties.LoadRecord(properties, m_converter);
                    internalData.Properties = properties;

                    // Each configured alias is re-checked against the current lists. If its
                    // channel id names a list it becomes a list alias; otherwise IsList is cleared
                    // and ListId is taken from a list result with that id, or set to null.
                    foreach (var alias in properties.FormulaAlias.Aliases)
                    {
                        var listChannel = inputData.Lists.ListFromListId(alias.AnalysisChannelId);

                        if (listChannel == null)
                        {
                            alias.IsList = false;
                            alias.ListId = inputData.Lists.ListChannelCalculationResults.FirstOrDefault(l => l.Id == alias.AnalysisChannelId)?.Id;
                        }
                        else
                        {
                            alias.IsList = true;
                            alias.ListId = listChannel.Id;
                        }
                    }

                    // One InternalFormulaChannel per configured output channel. The configured
                    // aliases become alias channels with isAuto set to false, which marks them as
                    // user-defined as opposed to the ones added automatically later.
                    var allChannels = analysisProperties.Channels.Select(x => new InternalFormulaChannel(x, m_converter)).ToList();
                    var aliasChannels = properties.FormulaAlias.Aliases.Select(p => new FormulaAliasChannel(p, false)).ToList();
                    internalData.BuiltInFunctions = m_builtInFunctionProvider.AllUniqueFunctions;
                    var customFunctions = result.GlobalState.Functions.ListAllFunctions();
                    // Only custom functions without identifiers that have not been marked obsolete
                    // are offered to the formula parser.
                    internalData.Functions = customFunctions.Where(f => f.Identifiers.Count == 0 && string.IsNullOrEmpty(f.Definition.ObsoleteAndReplacedBy)).ToList();
                    internalData.DocumentVariables = FormulaAnalysisParseContext.ToVariableDefinitions(result.VariableLookup.Values);
                    // Parsing runs before alias refresh and validation because both later steps
                    // read each channel's ParsedFormula and ExpressionIdentifiers.
                    ParseExpressions(internalData, parseExpressionTracker, result, allChannels);

                    // This call prunes aliases whose input is gone, flags bad or duplicate
                    // aliases, and adds automatic aliases. It mutates aliasChannels in place, so
                    // the map below must be built after it.
                    RefreshAndValidateAliases(inputData, result, aliasChannels);

                    // Aliases are grouped case-insensitively and the first of each group is kept.
                    // For example, "fx:A" and "fx:a" give one map entry, the earlier alias; both
                    // already carry a "not unique" error from RefreshAndValidateAliases.
                    var aliasChannelMap = aliasChannels.GroupBy(a => a.NormalizedAlias).Select(g => g.First()).ToDictionary(a => a.NormalizedAlias, StringComparer.OrdinalIgnoreCase);
                    // In passthrough mode the non-ordinal input lists are copied into the result,
                    // and each non-list alias also becomes an output result of its own.
                    if (properties.IncludeInputSeriesAsOutput)
                    {
                        inputData.CopyLists(result, list => !list.IsOrdinal);

                        foreach (var inputChannel in aliasChannels.Where(a => !a.Properties.IsList))
                        {
                            result.TimeSeries.StoreChannelCalculationResult(CreatePassthroughResult(inputChannel));
                        }
                    }

                    // Validation needs the finished alias map. It returns only the channels
                    // without errors and stores error results for the others.
                    var validChannels = ValidateChannels(result, allChannels, aliasChannelMap);

                    internalData.AllChannels = allChannels;
                    internalData.AliasChannels = aliasChannels;
                    internalData.AliasChannelMap = aliasChannelMap;
                    // Creates the output results, metadata and titles for the valid channels and
                    // returns the common title shared by the scalar and list outputs.
                    internalData.CommonDescription = await CreateCalculationResults(result, validChannels, internalData, inputData.Lists, properties, coordinator.CancellationToken)
                        .ConfigureAwait(false);

                    // Only channels without an error are calculated. Channels that failed in
                    // CreateCalculationResults, such as a failed list merge or an empty list, are
                    // excluded here as well.
                    internalData.CalculationTasks = allChannels.FindAll(x => x.ErrorMessage == null);
                    if (internalData.CalculationTasks.Count == 0)
                    {
                        internalData.CalculationTasks = null;
                    }

                    //If none are lists, we want to have unique titles for all
                    if (!aliasChannels.Any(a => a.Properties.IsList))
                    {
                        // Only aliases with input metadata and no list membership get a generated
                        // title; series that belong to a list keep their own description.
                        var aliasChannelsWithValidInput = aliasChannels.Where(a => a.InputCalculationResult?.MetaAttributes != null && a.Properties.ListId == null).ToList();

                        var generatorResult = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities(DataServiceDefinitionName.TimeSeries,
                            aliasChannelsWithValidInput.Select(a => a.InputCalculationResult.MetaAttributes), null,
                            EmptyTitleTreatment.RunningNumberPerNull, coordinator.CancellationToken).ConfigureAwait(false);

                        // Zip pairs aliases and unique titles by position and stops at the shorter
                        // sequence, so each alias gets the title generated for its own metadata.
                        foreach (var (alias, title) in aliasChannelsWithValidInput.Zip(generatorResult.UniqueTitles, (a, b) => (a, b)))
                        {
                            alias.Description = title;
                        }

                        internalData.AliasCommonDescription = generatorResult.CommonTitle;
                    }
                    else
                    {
                        internalData.AliasCommonDescription = null;
                    }

                    // The final tick has a single step, so it completes the announcement's share
                    // of the progress.
                    announceOverallTracker.Tick();
                }
                catch (Exception)
                {
                    // A failed announcement leaves no InternalData. DoCalculate then sees null,
                    // logs that there is nothing to do, and produces nothing.
                    result.InternalSettings = null;
                    throw;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes one error text onto every calculation task, its results, and any passthrough
        /// output whose id matches an input series. Nothing happens when CalculationTasks is null,
        /// including the passthrough outputs.
        /// </summary>
        private static void AssignErrorToAllOutput(CalculationResult inputData, CalculationResult result, string error, InternalData internalData)
        {
            if (internalData.CalculationTasks != null)
            {
                foreach (var channel in internalData.CalculationTasks)
                {
                    channel.ErrorMessage = error;

                    foreach (var channelCalculationResult in channel.ChannelCalculationResults)
                    {
                        channelCalculationResult.ErrorMessage = error;
                    }
                }

                foreach (var channelCalculationResult in inputData.TimeSeries.ChannelCalculationResults)
                {
                    var outputChannel = result.TimeSeries.FindChannelCalculationResult(channelCalculationResult.Id);

                    if (outputChannel != null)
                    {
                        outputChannel.ErrorMessage = error;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the output result that passes an input series through unchanged. It tags the
        /// metadata with the alias under "FormulaAliasHint", so that a later refresh can reuse the
        /// same alias name for this series.
        /// </summary>
        private static ChannelCalculationResult CreatePassthroughResult(FormulaAliasChannel inputChannel)
        {
            // Automatic aliases and aliases that already have an error reuse a copy of the input
            // result unchanged.
            if (inputChannel.IsAuto || !string.IsNullOrEmpty(inputChannel.ErrorMessage))
            {
                //Use the original for auto aliases or already erroneous
                return new ChannelCalculationResult(inputChannel.InputCalculationResult);
            }

            var inputChannelResult = inputChannel.InputCalculationResult;
            var metaAttributeCollection = inputChannelResult.MetaAttributes;
            // The metadata is copied only when the stored hint is missing or differs. For example,
            // with alias "fx:gdp" and no hint, a read-only copy with FormulaAliasHint "fx:gdp" is
            // made; if the hint is already "fx:gdp", the input collection is reused. Null metadata
            // stays null.
            if (metaAttributeCollection != null &&
                (!metaAttributeCollection.TryGetFirstValue("FormulaAliasHint", out string alias) || alias != inputChannel.Properties.Alias))
            {
                metaAttributeCollection = new MetaAttributeCollection(inputChannelResult.MetaAttributes, false) { { "FormulaAliasHint", inputChannel.Properties.Alias } }.MakeReadOnly();
            }

            // The passthrough result keeps the input id, settings id, description, ordinal flag
            // and list id, and carries the alias or input error, if there is one.
            return new ChannelCalculationResult(inputChannelResult.Id, inputChannelResult.SettingsId, inputChannelResult.Description, metaAttributeCollection, inputChannelResult.IsOrdinal, inputChannelResult.ListId)
            { ErrorMessage = inputChannel.AliasOrInputErrorMessage };
        }

        /// <summary>
        /// Caps the parallel formula evaluation at one worker per logical processor.
        /// </summary>
        private static readonly System.Threading.Tasks.ParallelOptions ProcessorCountParallelism = new System.Threading.Tasks.ParallelOptions
        {
            MaxDegreeOfParallelism = Environment.ProcessorCount
        };

        /// <summary>
        /// Second phase. It returns false when cancellation stopped the work and true otherwise,
        /// including when there was nothing to calculate or no usable input existed.
        /// </summary>
        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId,
            AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            if (coordinator.CancellationPending)
            {
                // Cancellation before any work returns false and leaves InternalData untouched, so
                // the calculation can be run again later.
                return TaskExtensions.CompletedFalse;
            }

            var internalData = (InternalData)result.InternalSettings;

            // The properties are reloaded here; only SelectedMissingInputMode is read from this
            // copy, while passthrough is decided by the copy stored during announcement.
            var properties = new FormulaProperties();
            analysisProperties.LoadRecord(properties, m_converter);

            using (var evaluationTracker = new ProgressReportTracker(coordinator, taskId, ProgressEvaluation))
            using (var calculateOverallTracker = new ProgressReportTracker(coordinator, taskId, ProgressCalculateFinal))
            {
                // The task returns early when announcement failed, or when this InternalData has
                // already been calculated and cleared.
                if (internalData == null || internalData.IsCalculated)
                {
                    m_logger.LogDebug("DoCalculate: Nothing to do.");
                    return TaskExtensions.CompletedTrue;
                }

                // Input errors that may have arrived since announcement are copied onto the
                // matching passthrough outputs, so those outputs are skipped later and show the
                // input's error.
                if (internalData.Properties.IncludeInputSeriesAsOutput)
                {
                    foreach (var inputResult in inputData.TimeSeries.ChannelCalculationResults)
                    {
                        if (inputResult.ErrorMessage == null)
                        {
                            continue;
                        }

                        var resultResult = result.TimeSeries.FindChannelCalculationResult(inputResult.Id);

                        if (resultResult != null)
                        {
                            resultResult.ErrorMessage = inputResult.ErrorMessage;
                        }
                    }
                }

                // The first calendar found across all alias inputs, in alias order, serves as the
                // base calendar. List aliases contribute every item's series.
                var calendar = internalData.AliasChannels
                    .SelectMany(a => a.InputCalculationResults.Select(c => c.Series?.Calendar)).FirstOrDefault(c => c != null);

                // Without any input series there is nothing to align to. Every task and its
                // results get the same message, and the call still counts as completed.
                if (calendar == null)
                {
                    if (internalData.CalculationTasks != null)
                    {
                        foreach (var channel in internalData.CalculationTasks)
                        {
                            if (channel.ErrorMessage == null)
                            {
                                channel.ErrorMessage = "No valid input series found.";
                            }

                            foreach (var channelResult in channel.ChannelCalculationResults)
                            {
                                channelResult.ErrorMessage = "No valid input series found.";
                            }
                        }
                    }

                    return TaskExtensions.CompletedTrue;
                }

                // Accepted evaluations as tuples of channel, output result, observations and input
                // series. The parallel workers append to this list under a lock.
                var evaluationResults = new List<(InternalFormulaChannel, ChannelCalculationResult, ObservationValueCollection, HashSet<Series>)>();
                var evaluationContext =
                    new FunctionEvaluationContext(calendar, m_clock, coordinator.CancellationToken);

                if (internalData.CalculationTasks != null)
                {
                    evaluationTracker.Steps = internalData.CalculationTasks.Count;
                    var parallelStopwatch = new Stopwatch();
                    parallelStopwatch.Start();
                    // Each channel is evaluated independently on the thread pool. A cancellation
                    // seen inside a worker stops the loop, and a throwing channel only marks its
                    // own results.
                    Parallel.ForEach(internalData.CalculationTasks, ProcessorCountParallelism, (channel, loopState) =>
                    {
                        try
                        {
                            if (coordinator.CancellationPending)
                            {
                                loopState.Stop();
                                return;
                            }

                            // Three inputs keyed by parse-tree node: the error sets, the
                            // observations (in resultErrors), and the source Series used for
                            // provenance.
                            var errorInputs = new Dictionary<IParseTree, object>();
                            var resultErrors = new Dictionary<IParseTree, object>();
                            var resultSeries = new Dictionary<IParseTree, object>();

                            foreach (var identifier in channel.ExpressionIdentifiers)
                            {
                                var syntaxTree = identifier.syntaxTree;
                                var itemIdentifier = identifier.itemIdentifier;

                                // Identifiers without an alias entry add nothing to the inputs and
                                // are skipped.
                                if (!internalData.AliasChannelMap.TryGetValue(itemIdentifier.Name, out var aliasChannel))
                                {
                                    continue;
                                }

                                // A list alias supplies one entry per list item in each
                                // dictionary, so the evaluator works element-wise over the list.
                                if (aliasChannel.Properties.IsList)
                                {
                                    errorInputs.Add(syntaxTree, aliasChannel.InputCalculationResults.Select(r => new HashSet<string> { r.ErrorMessage }).ToList());
                                    resultErrors.Add(syntaxTree, aliasChannel.InputCalculationResults.Select(r => r.Series?.Observations).ToList());
                                    resultSeries.Add(syntaxTree, aliasChannel.InputCalculationResults.Select(r => new HashSet<Series> { r.Series }).ToList());
                                }
                                else
                                {
                                    // A non-list alias supplies values only when it has exactly
                                    // one input result; otherwise its node gets no entry.
                                    if (aliasChannel.InputCalculationResults.Count == 1)
                                    {
                                        errorInputs.Add(syntaxTree, new HashSet<string> { aliasChannel.InputCalculationResults[0].ErrorMessage });
                                        resultErrors.Add(syntaxTree, aliasChannel.InputCalculationResults[0].Series?.Observations);
                                        resultSeries.Add(syntaxTree,
                                            new HashSet<Series> { aliasChannel.InputCalculationResults[0].Series });
                                    }
                                }
                            }

                            // This stays null for channels that produced no list intermediates
                            // during announcement.
                            internalData.ListIntermediate.TryGetValue(channel.AnalysisChannelProperties.Id, out var seriesIntermediates);

                            // Input errors are pushed through the formula first. The result is a
                            // single error set for a scalar formula or one set per item for a list
                            // formula.
                            var errors = channel.ParsedFormula.EvaluateLists<string>(errorInputs, seriesIntermediates);
                            //Handle lists
                            switch (errors)
                            {
                                // For a scalar formula, the first non-null input error fails the
                                // channel and its first result without evaluating it.
                                case HashSet<string> hashSet when hashSet.WhereNotNull().FirstOrDefault() is var firstError && firstError != null:
                                    channel.ErrorMessage = firstError;
                                    channel.ChannelCalculationResults[0].ErrorMessage = firstError;
                                    evaluationTracker.Tick();
                                    return;
                                // A list formula is skipped only when every item has an error; a
                                // null set counts as no error. For example, with 3 items of which
                                // 2 carry errors, evaluation still runs and the per-item errors
                                // are applied later.
                                case List<HashSet<string>> hashSets when hashSets.All(e => e?.WhereNotNull().Any() ?? false):
                                    foreach (var (errorResult, messages) in channel.ChannelCalculationResults.ZipSafe(hashSets))
                                    {
                                        errorResult.ErrorMessage = messages.WhereNotNull().First();
                                    }
                                    evaluationTracker.Tick();
                                    return;
                            }

                            // The contributing input series are propagated the same way, so each
                            // output item knows which series it came from.
                            var series = channel.ParsedFormula.EvaluateLists<Series>(resultSeries, seriesIntermediates);

                            string formulaEvaluationError = null;
                            object formulaResult = null;
                            try
                            {
                                // Failures inside built-in functions arrive wrapped in
                                // TargetInvocationException, so the inner message is kept as the
                                // visible error.
                                formulaResult = channel.ParsedFormula.Evaluate(evaluationContext, resultErrors, seriesIntermediates);
                            }
                            catch (TargetInvocationException exc) when (exc.InnerException != null)
                            {
                                //When an exception is passed through a function.
                                m_logger.LogError(exc, "Evaluation failed");
                                formulaEvaluationError = exc.InnerException.Message;
                            }
                            catch (Exception exc)
                            {
                                m_logger.LogError(exc, "Evaluation failed");
                                formulaEvaluationError = exc.Message;
                            }

                            // The lock protects evaluationResults and the result objects that
                            // several workers may touch while writing results.
                            lock (evaluationResults)
                            {
                                switch (formulaResult)
                                {
                                    // No value: each output gets the first input error, otherwise
                                    // the evaluation exception text, otherwise a generic failure
                                    // message.
                                    case null:
                                    {
                                        var inputErrorsGrouped = errors as HashSet<string>;

                                        foreach (var channelResult in channel.ChannelCalculationResults)
                                        {
                                            var errorMessage = inputErrorsGrouped?.WhereNotNull()
                                                .FirstOrDefault();

                                            if (errorMessage == null)
                                            {
                                                errorMessage = formulaEvaluationError ??
                                                               "Failed to evaluate formula";
                                            }

                                            channelResult.ErrorMessage = errorMessage;
                                        }

                                        break;
                                    }
                                    // Scalar value: it is accepted only when the input error set
                                    // holds no non-null error.
                                    case ObservationValueCollection value:
                                    {
                                        var inputErrorsGrouped = (HashSet<string>) errors;
                                        var errorMessage = inputErrorsGrouped?.WhereNotNull().FirstOrDefault();

                                        if (errorMessage != null)
                                        {
                                            channel.ErrorMessage = errorMessage;
                                            channel.ChannelCalculationResult.ErrorMessage = errorMessage;
                                        }
                                        else
                                        {
                                            var inputSeriesGrouped = (HashSet<Series>) series;
                                            evaluationResults.Add((channel, channel.ChannelCalculationResult,
                                                value, inputSeriesGrouped));
                                        }

                                        break;
                                    }
                                    case List<ObservationValueCollection> values:
                                    {
                                        var inputErrorsGrouped = (List<HashSet<string>>) errors;
                                        var inputSeriesGrouped = (List<HashSet<Series>>) series;

                                        // In Exclude mode, CreateCalculationResults created item
                                        // results only for items without a metadata error. Here
                                        // null values, error sets containing an error, and series
                                        // sets without a series are likewise dropped before the
                                        // sequences are paired by position.
                                        if (properties.SelectedMissingInputMode == MissingInputMode.Exclude)
                                        {
                                            inputErrorsGrouped = inputErrorsGrouped
                                                .Where(x => x != null && x.FirstOrDefault() == null).ToList();
                                            inputSeriesGrouped = inputSeriesGrouped
                                                .Where(x => x != null && x.FirstOrDefault() != null).ToList();
                                            values = values.Where(x => x != null).ToList();
                                        }

                                        // ZipSafe walks the values, output results, series sets
                                        // and error sets by position. Each output that has no
                                        // error yet gets either its input error or a queued
                                        // evaluation result.
                                        foreach (var (value, output, inputSeries, inputError) in values.ZipSafe(
                                            channel.ChannelCalculationResults,
                                            inputSeriesGrouped,
                                            inputErrorsGrouped))
                                        {
                                            if (output.ErrorMessage == null)
                                            {
                                                var errorMessage = inputError.WhereNotNull().FirstOrDefault();

                                                if (errorMessage != null)
                                                {
                                                    output.ErrorMessage = errorMessage;
                                                }
                                                else
                                                {
                                                    evaluationResults.Add((channel, output, value, inputSeries));
                                                }
                                            }
                                        }

                                        break;
                                    }
                                }
                            }
                            evaluationTracker.Tick();
                        }
                        catch (Exception exc)
                        {
                            if (coordinator.CancellationPending)
                            {
                                loopState.Stop();
                                return;
                            }
                            foreach (var channelResult in channel.ChannelCalculationResults)
                            {
                                channelResult.ErrorMessage = exc.Message;
                            }

                            channel.ErrorMessage = exc.Message;
                        }
                    });
                    // The total parallel evaluation time is logged at debug level only.
                    parallelStopwatch.Stop();
                    m_logger.LogDebug($"Evaluate formulas duration: {parallelStopwatch.Elapsed}");
                }

                // A cancellation during evaluation returns false before any Series is built, and
                // InternalData stays uncleared.
                if (coordinator.CancellationPending)
                {
                    return TaskExtensions.CompletedFalse;
                }

                //We might need to make the calendar longer biased on how input series look like
                var calendarStartIndex = int.MaxValue;
                var calendarEndIndex = int.MinValue;

                if (internalData.Properties.IncludeInputSeriesAsOutput)
                {
                    calendarStartIndex = calendar.StartIndex;
                    calendarEndIndex = calendar.StartIndex + calendar.Count;
                }

                // The range is widened to cover every accepted result. For example, a calendar
                // with StartIndex 10 and Count 20 covers [10, 30); a result with StartIndex 5 and
                // Count 30 widens the range to [5, 35).
                foreach (var observationValueCollection in evaluationResults.Select(e => e.Item3))
                {
                    if (calendarStartIndex > observationValueCollection.StartIndex)
                    {
                        calendarStartIndex = observationValueCollection.StartIndex;
                    }

                    if (calendarEndIndex < observationValueCollection.StartIndex +
                        observationValueCollection.Count)
                    {
                        calendarEndIndex = observationValueCollection.StartIndex +
                                           observationValueCollection.Count;
                    }
                }

                // With no accepted results and no passthrough, the range stays at the base
                // calendar.
                if (calendarStartIndex == int.MaxValue)
                {
                    calendarStartIndex = calendar.StartIndex;
                    calendarEndIndex = calendar.StartIndex + calendar.Count;
                }

                //Make the calendar longer if needed
                if (calendar.StartIndex != calendarStartIndex || calendar.Count != calendarEndIndex - calendarStartIndex)
                {
                    try
                    {
                        calendar = new SeriesCalendar(calendar,
                            calendarStartIndex - calendar.StartIndex,
                            calendarEndIndex - (calendar.StartIndex + calendar.Count));
                    }
                    catch (ArgumentOutOfRangeException e)
                    {
                        var error = $"Failed to create calendar. Perhaps because it is lagged too much.{'\n'}{e.Message}";
                        AssignErrorToAllOutput(inputData, result, error, internalData);
                    }

                    // After the calendar changes, passthrough outputs are rebuilt on the new
                    // calendar with the output result's metadata. Outputs that already have an
                    // error are left without a new series.
                    if (internalData.Properties.IncludeInputSeriesAsOutput)
                    {
                        foreach (var inputResult in inputData.TimeSeries.ChannelCalculationResults)
                        {
                            var outputResult = result.TimeSeries.FindChannelCalculationResult(inputResult.Id);

                            if (outputResult == null)
                            {
                                // Every input series is expected to have a passthrough output
                                // created during announcement; a missing one throws instead of
                                // being skipped.
                                throw new InvalidOperationException("Could not find expected calculation result");
                            }

                            if (outputResult.ErrorMessage != null)
                            {
                                continue;
                            }

                            var inputSeries = inputResult.Series;
                            outputResult.Series = inputSeries == null ? null : new Series(inputSeries.Name, inputSeries.PrimaryName,
                                inputSeries.Observations, calendar, outputResult.MetaAttributes,
                                inputSeries.Labels);
                        }
                    }
                }
                else
                {
                    if (internalData.Properties.IncludeInputSeriesAsOutput)
                    {
                        foreach (var inputResult in inputData.TimeSeries.ChannelCalculationResults)
                        {
                            var outputResult = result.TimeSeries.FindChannelCalculationResult(inputResult.Id);

                            if (outputResult == null)
                            {
                                throw new InvalidOperationException("Could not find expected calculation result");
                            }

                            if (outputResult.ErrorMessage != null)
                            {
                                continue;
                            }

                            var inputSeries = inputResult.Series;

                            // When the calendar is unchanged, the input Series object is reused if
                            // its metadata is the same instance; otherwise it is wrapped with the
                            // output metadata.
                            if (inputSeries == null || ReferenceEquals(inputSeries.MetaAttributes, outputResult.MetaAttributes))
                            {
                                outputResult.Series = inputSeries;
                            }
                            else
                            {
                                outputResult.Series = new Series(inputSeries.Name, inputSeries.PrimaryName,
                                    inputSeries.Observations, calendar, outputResult.MetaAttributes,
                                    inputSeries.Labels);
                            }
                        }
                    }
                }

                // The accepted evaluation results become output Series on the final calendar.
                foreach (var (channel, output, value, inputSeries) in evaluationResults)
                {
                    string outputPrimaryName = null;

                    // A primary name is inherited only when the formula references exactly one
                    // identifier and a single input series contributed.
                    if (channel.ExpressionIdentifiers.Count == 1 && inputSeries.SingleIfOnlyOneOrDefault() is var innerSeries && innerSeries != null)
                    {
                        outputPrimaryName = innerSeries.PrimaryName;
                    }

                    // Calculated attributes from the inputs are added only while the output
                    // metadata is still writable; MakeCalculatedReadOnly then freezes it for the
                    // Series.
                    if (output.MetaAttributes is { IsCalculatedReadOnly: false } && inputSeries != null)
                    {
                        output.MetaAttributes.PropagateCalculatedAttributesForCalculatedSeries(
                            inputSeries.Select(s => s.MetaAttributes));
                    }

                    output.Series = new Series(output.Id, outputPrimaryName, value, calendar,
                        output.MetaAttributes.MakeCalculatedReadOnly());
                }

                calculateOverallTracker.Tick();
                // Marks the data as calculated and releases the working state; ClearInternalData
                // also sets the same flag.
                internalData.IsCalculated = true;
                internalData.ClearInternalData();
            }

            return TaskExtensions.CompletedTrue;
        }

        /// <summary>
        /// Checks each channel's parse error and identifiers against the alias map. Every failing
        /// channel gets a stored error result; the channels that pass are returned, and their
        /// results are created later in CreateCalculationResults.
        /// </summary>
        private List<InternalFormulaChannel> ValidateChannels(CalculationResult result, IEnumerable<InternalFormulaChannel> allChannels, Dictionary<string, FormulaAliasChannel> aliasChannelMap)
        {
            var validChannels = new List<InternalFormulaChannel>();

            foreach (var channel in allChannels)
            {
                ChannelCalculationResult overallChannelCalculationResult = null;

                // A channel that already failed gets a result whose description is its expression
                // text, or an empty string when there is none.
                if (channel.ErrorMessage != null)
                {
                    overallChannelCalculationResult = new ChannelCalculationResult(channel.AnalysisChannelProperties.Id,
                        channel.AnalysisChannelProperties.Id, channel.Properties.SeriesExpression ?? string.Empty, null,
                        false, null)
                    {
                        ErrorMessage = channel.ErrorMessage
                    };
                }
                else
                {
                    // Returns null for a usable identifier, otherwise an error text. Non-aliases
                    // and unknown names fail. List aliases always pass. A series alias passes only
                    // when it has no error, and it gets a generic error when it has neither
                    // metadata nor an error.
                    static string ValidateIdentifier((IParseTree syntaxTree, ItemIdentifier itemIdentifier, bool
                        isCached, (IParseTree syntaxTree, ItemIdentifier itemIdentifier)[] documentPath) identifier,
                        Dictionary<string, FormulaAliasChannel> aliasChannels)
                    {
                        if (!identifier.itemIdentifier.IsFormulaAlias)
                        {
                            return identifier.syntaxTree.GetText() + " : Not an alias";
                        }

                        if (aliasChannels.TryGetValue(identifier.itemIdentifier.Name, out var outputChannel))
                        {
                            if (outputChannel.Properties.IsList)
                            {
                                return null;
                            }

                            if (outputChannel.InputCalculationResult?.MetaAttributes == null &&
                                outputChannel.AliasOrInputErrorMessage == null)
                            {
                                return "Unknown input error";
                            }

                            return outputChannel.AliasOrInputErrorMessage;
                        }

                        return identifier.syntaxTree.GetText() + " : Not found";
                    }

                    // Identifiers are checked in order and the first error is reported.
                    var firstError = channel.ExpressionIdentifiers
                        .Select(identifier => ValidateIdentifier(identifier, aliasChannelMap))
                        .FirstOrDefault(e => e != null);

                    //Done after identifier validation to prevent usage of non-existing alias.
                    if (firstError == null && channel.ExpressionIdentifiers.Count == 0)
                    {
                        if (!aliasChannelMap.Values.Any(c => c.InputCalculationResults.Any(r => r.MetaAttributes != null) && c.AliasOrInputErrorMessage == null))
                        {
                            firstError = "At least one expression must contain a series.";
                        }
                    }

                    // For CustomDescriptionFromAlias, the named description alias must be set,
                    // must exist (after trimming), must have no error and must have metadata; the
                    // first failing check gives the error.
                    if (firstError == null && channel.Properties.ExpressionDescriptionMode == ExpressionDescriptionMode.CustomDescriptionFromAlias)
                    {
                        FormulaAliasChannel descriptionEntity = null;

                        if (string.IsNullOrWhiteSpace(channel.Properties.DescriptionEntity))
                        {
                            firstError = "Please select the alias to use for generating the description.";
                        }
                        else if (!aliasChannelMap.TryGetValue(channel.Properties.DescriptionEntity.Trim(), out descriptionEntity))
                        {
                            firstError = "The selected description alias does not exist: " + channel.Properties.DescriptionEntity;
                        }
                        else if (!string.IsNullOrEmpty(descriptionEntity.AliasOrInputErrorMessage))
                        {
                            firstError = descriptionEntity.AliasOrInputErrorMessage;
                        }
                        else if (descriptionEntity.InputCalculationResult?.MetaAttributes == null)
                        {
                            firstError = "Unknown error with the selected description alias";
                        }

                        // The description metadata is kept whenever the alias was found, even when
                        // a later check reported an error.
                        if (descriptionEntity != null)
                        {
                            channel.DescriptionEntityMetadata = descriptionEntity.InputCalculationResult?.MetaAttributes;
                        }
                    }

                    if (firstError != null)
                    {
                        channel.ErrorMessage = firstError;

                        overallChannelCalculationResult = new ChannelCalculationResult(
                            channel.AnalysisChannelProperties.Id, channel.AnalysisChannelProperties.Id,
                            channel.Properties.SeriesExpression, null, false, null)
                        {
                            ErrorMessage = firstError
                        };
                    }
                    else
                    {
                        validChannels.Add(channel);
                    }
                }

                // Each error result is stored both in the overall result and on the channel, which
                // lets AssignErrorToAllOutput and ClearInternalData reach it.
                if (overallChannelCalculationResult != null)
                {
                    result.TimeSeries.StoreChannelCalculationResult(overallChannelCalculationResult);
                    channel.ChannelCalculationResults.Add(overallChannelCalculationResult);

                    if (m_logger.IsDebugEnabled)
                    {
                        m_logger.LogDebug($"Loaded expression '{channel.Properties.SeriesExpression}'");
                    }
                }
            }

            return validChannels;
        }

        /// <summary>
        /// Synchronizes the alias list with the current inputs. It drops aliases whose input is
        /// gone, flags invalid or duplicate aliases, updates existing aliases, and appends
        /// automatic "fx:l" and "fx:s" aliases for unbound lists and series.
        /// </summary>
        private static void RefreshAndValidateAliases(CalculationResult inputData,
            CalculationResult result, List<FormulaAliasChannel> aliasChannels)
        {
            var usedIds = new HashSet<string>(aliasChannels.Count);
            // The map is keyed by bound channel id and built before pruning. ToDictionary throws
            // when two configured aliases share an AnalysisChannelId.
            var aliasChannelMap = aliasChannels.ToDictionary(a => a.Properties.AnalysisChannelId);

            //Refresh descriptions and unmatched properties inputs
            foreach (var inputResult in inputData.TimeSeries.ChannelCalculationResults)
            {
                usedIds.Add(inputResult.Id);
                // Every current input series and non-ordinal list is recorded as used, and its
                // settings are stored in the result.
                result.StoreInternalChannelSettings(new InternalChannelSettings(inputResult) { ListId = inputResult.ListId });
            }

            foreach (var inputResult in inputData.Lists.ListChannelCalculationResults.Where(l => !l.IsOrdinal))
            {
                usedIds.Add(inputResult.Id);
                result.StoreInternalChannelSettings(new InternalChannelSettings(new ChannelCalculationResult(inputResult.Id, inputResult.Description, null, inputResult.IsOrdinal, inputResult.Id))
                { IsList = true, ListId = inputResult.Id });
            }

            //Remove channels where the input resource no longer exists
            aliasChannels.RemoveAll(c => !usedIds.Contains(c.Properties.AnalysisChannelId));

            //Ensure aliases are unique
            var usedAliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // The first pass collects every alias seen more than once and the second pass flags
            // all copies. For example, "fx:a" and "FX:A" both get the "not unique" error.
            var duplicateAliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (var aliasChannel in aliasChannels)
            {
                var normalizedAlias = aliasChannel.NormalizedAlias;

                if (!usedAliases.Add(normalizedAlias))
                {
                    duplicateAliases.Add(normalizedAlias);
                }
            }

            foreach (var aliasChannel in aliasChannels)
            {
                var normalizedAlias = aliasChannel.NormalizedAlias;

                // Checks run in order: an empty alias, then the missing "fx:" prefix, then
                // duplicates; an alias gets only the first error that applies.
                if (string.IsNullOrWhiteSpace(normalizedAlias))
                {
                    aliasChannel.ErrorMessage = "No alias set.";
                }
                else if (!normalizedAlias.StartsWithOrdinalIgnoreCase("fx:"))
                {
                    aliasChannel.ErrorMessage = "Invalid alias, an alias must start with 'fx:'.";
                }
                else if (duplicateAliases.Contains(normalizedAlias))
                {
                    aliasChannel.ErrorMessage = "Alias '" + aliasChannel.Properties.Alias + "' is not unique.";
                }
            }

            //Add new channels
            var listCounter = 1;

            // Lists are processed in id order so the automatic numbering is stable across
            // refreshes.
            foreach (var list in inputData.Lists.ListChannelCalculationResults.OrderBy(i => i.Id))
            {
                // List members are resolved to their input results in list order.
                var items = list.ChannelIds.Select(inputData.TimeSeries.FindChannelCalculationResult).ToList();

                if (aliasChannelMap.TryGetValue(list.Id, out var existingChannel))
                {
                    existingChannel.InputCalculationResults = items;
                    existingChannel.Description = list.Description;
                    existingChannel.Properties.IsList = true;
                    existingChannel.Properties.ListId = list.Id;
                }
                else
                {
                    string alias;

                    do
                    {
                        alias = "fx:l" + listCounter++;
                    }
                    while (!usedAliases.Add(alias));

                    aliasChannels.Add(new FormulaAliasChannel(new FormulaSeriesAliasProperties() { AnalysisChannelId = list.Id, Alias = alias, ListId = list.Id, IsList = true }, true)
                    { Description = list.Description, InputCalculationResults = items });
                }
            }

            // Series are numbered in a stable order: by list id, or their own id when they are not
            // in a list, then by position within the list. Members of one list therefore get
            // consecutive "fx:s" numbers.
            int seriesCounter = 1;

            foreach (var c in inputData.TimeSeries.ChannelCalculationResults.OrderBy(i => i.ListId != null ? i.ListId : i.Id).ThenBy(r => r.ListId == null ? 0 : inputData.Lists.ListFromListId(r.ListId)?.ChannelIds.IndexOf(r.Id) ?? 0))
            {
                if (aliasChannelMap.TryGetValue(c.Id, out var existingChannel))
                {
                    existingChannel.InputCalculationResult = c;
                    existingChannel.Description = c.Description;
                }
                else
                {
                    string alias;

                    // An alias hint from earlier passthrough metadata is reused when it is still
                    // free; otherwise the next free "fx:s" number is taken.
                    if (c.MetaAttributes != null && c.MetaAttributes.TryGetFirstValue<string>("FormulaAliasHint", out var hint) &&
                        !usedAliases.Contains(hint))
                    {
                        alias = hint;
                        usedAliases.Add(alias);
                    }
                    else
                    {
                        do
                        {
                            alias = "fx:s" + seriesCounter++;
                        }
                        while (!usedAliases.Add(alias));
                    }

                    existingChannel = new FormulaAliasChannel(new FormulaSeriesAliasProperties() { AnalysisChannelId = c.Id, Alias = alias, ListId = c.ListId }, true)
                    { InputCalculationResult = c, Description = c.Description };
                    aliasChannels.Add(existingChannel);
                }
            }
        }

        /// <summary>
        /// Builds the output results for the valid channels. Scalar channels get one result whose
        /// metadata is generated from their inputs. List channels are evaluated on metadata to
        /// produce one result per item plus a list result. Titles for all outputs are then
        /// generated together, and the common title is returned.
        /// </summary>
        private async Task<string> CreateCalculationResults(CalculationResult result, List<InternalFormulaChannel> validChannels, InternalData internalData, ListCalculationResult lists,
            FormulaProperties properties, CancellationToken cancellationToken)
        {
            // Returns the series metadata for a non-list alias or the list metadata for a list
            // alias. The indexer expects the alias to exist, which ValidateChannels has already
            // checked.
            object GetAliasMetadata(string alias)
            {
                var aliasChannel = internalData.AliasChannelMap[alias];

                if (!aliasChannel.Properties.IsList)
                {
                    return aliasChannel.InputCalculationResult.MetaAttributes;
                }

                return lists.ListFromListId(aliasChannel.Properties.AnalysisChannelId)?.ListMeta;
            }

            //Lists without attribute key can only be merged when the regions of equal keys agree
            bool CanMergeLists(InternalFormulaChannel listChannel)
            {
                var groupedLists = listChannel.ExpressionIdentifiers.Select(e => GetAliasMetadata(e.itemIdentifier.Name))
                    .Where(v => v is ListMetadata).Cast<ListMetadata>().ToList()
                    .GroupBy(l => l.AttributeKey).ToList();

                if (groupedLists.Count == 1)
                {
                    return true;
                }

                if (groupedLists.Where(g => g.Key == null).SelectMany(g => g.Select(l => l.Family)).AllSameOrDefault() == null)
                {
                    return true;
                }

                var regionsByKey = new Dictionary<ListKeyValue, string>();

                foreach (var item in groupedLists.Where(g => g.Key == null).SelectMany(g => g.SelectMany(l => l.Items).Where(item => item.Error == null)))
                {
                    string regions = null;

                    if (item.ListMeta.TryGetValues("Region", out List<object> values))
                    {
                        regions = values.JoinStrings(",");
                    }

                    if (regionsByKey.TryGetValue(item.KeyValue, out var existingRegions) && existingRegions != regions)
                    {
                        return false;
                    }

                    regionsByKey[item.KeyValue] = regions;
                }

                return true;
            }

            // Stores a list item result both in the overall result and on the channel, and uses
            // the same id for the result and its settings.
            void StoreListItemResult(InternalFormulaChannel listChannel, string id, string resultDescription, MetaAttributeCollection resultMeta, string listId, string error)
            {
                var itemResult = new ChannelCalculationResult(id, id, resultDescription, resultMeta, false, listId) { ErrorMessage = error };
                result.TimeSeries.StoreChannelCalculationResult(itemResult);
                listChannel.ChannelCalculationResults.Add(itemResult);
            }

            // The first Frequency value found among all alias input metadata is used as the
            // fallback frequency for outputs that lack one.
            var frequencyString = internalData.AliasChannels.SelectMany(a => a.InputCalculationResults.Select(c => c.MetaAttributes)).WhereNotNull().Select(meta =>
                meta.TryGetFirstValue("Frequency", out string value) ? value : null).WhereNotNull().FirstOrDefault();

            // Maps an input result id to its alias description for building item descriptions.
            // ToDictionary throws on duplicate input ids.
            var inputsWithLookup = internalData.AliasChannels.Where(c => !c.Properties.IsList && c.InputCalculationResult != null).ToDictionary(
                c => c.InputCalculationResult.Id, c => c.Description);

            var channelMetas = new List<(InternalFormulaChannel channel, MetaAttributeCollection meta)>();
            var allMetas = new List<MetaAttributeCollection>();

            foreach (var channel in validChannels)
            {
                var isSingleIdentifier = channel.ParsedFormula.IsSingleItemIdentifier;

                // Channels without list aliases take the scalar path, including channels with no
                // identifiers. Their metadata is generated now, and the results are stored after
                // the common titles are known.
                if (channel.ExpressionIdentifiers.All(v => internalData.AliasChannelMap.TryGetValue(v.itemIdentifier.Name, out var alias) && !alias.Properties.IsList))
                {
                    var metas = new List<MetaAttributeCollection>();

                    foreach (var identifier in channel.ExpressionIdentifiers)
                    {
                        if (internalData.AliasChannelMap.TryGetValue(identifier.itemIdentifier.Name, out var aliasChannel))
                        {
                            metas.Add(aliasChannel.InputCalculationResult?.MetaAttributes);
                        }
                    }

                    var meta = await GenerateMetadata(channel, metas, frequencyString, isSingleIdentifier, cancellationToken).ConfigureAwait(false);

                    channelMetas.Add((channel, meta));

                    if (m_logger.IsDebugEnabled)
                    {
                        m_logger.LogDebug($"Loaded expression '{channel.Properties.SeriesExpression}'");
                    }

                    continue;
                }

                // At least one list alias makes this a list channel, whose outputs are built per
                // item from the evaluated list metadata.
                channel.IsList = true;

                if (!CanMergeLists(channel))
                {
                    channel.ErrorMessage = "Cannot perform list merge due to mixing plain lists and regions lists where the plain lists have different regions for the same key.";
                    continue;
                }

                // Nodes are grouped by alias name so that an alias used several times gets one
                // title for all its occurrences.
                var syntaxTreesByAlias = channel.ExpressionIdentifiers.ToLookup(v => v.itemIdentifier.Name, v => v.syntaxTree);
                var nonListAliases = syntaxTreesByAlias.Where(e => !internalData.AliasChannelMap[e.Key].Properties.IsList).ToList();
                var nonListMetas = nonListAliases.Select(e => internalData.AliasChannelMap[e.Key].InputCalculationResult.MetaAttributes).ToList();

                var nonListTitles = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities(DataServiceDefinitionName.TimeSeries,
                    nonListMetas, null, EmptyTitleTreatment.RunningNumberPerNull, cancellationToken).ConfigureAwait(false);

                // Titles containing a comma are quoted so they stay readable inside a formatted
                // expression. For example, Sales, net becomes "Sales, net".
                var uniqueTitles = nonListTitles.UniqueTitles.Select(t => t.Contains(',') ? "\"" + t + "\"" : t).ToList();

                // The generated titles are paired with the non-list aliases by position, and each
                // occurrence node of an alias is mapped to that alias's title.
                var replacements = nonListAliases.Zip(uniqueTitles, (trees, title) => (trees, title))
                    .SelectMany(t => t.trees.Select(tree => (tree, t.title)))
                    .ToDictionary(v => v.tree, v => v.title);

                AddReplacementsForDocumentVariables(channel, replacements);

                // Each occurrence of a list alias is shown by the list's description.
                foreach (var (trees, listAlias) in syntaxTreesByAlias.Select(e => (e, internalData.AliasChannelMap[e.Key])).Where(e => e.Item2.Properties.IsList))
                {
                    foreach (var tree in trees)
                    {
                        replacements[tree] = listAlias.Description;
                    }
                }

                var resultDescription = GetListDescription(channel, isSingleIdentifier, replacements, internalData.AliasChannelMap) ?? string.Empty;

                var metadataInputs = channel.ExpressionIdentifiers.ToDictionary(e => e.syntaxTree, e => GetAliasMetadata(e.itemIdentifier.Name));

                ListMetadata list;

                try
                {
                    // Evaluating on metadata gives the result list's items and the intermediates;
                    // the intermediates are stored under the channel id for DoCalculate.
                    var (listMetadata, intermediates) = await channel.ParsedFormula.EvaluateMetadata(metadataInputs, cancellationToken).ConfigureAwait(false);
                    internalData.ListIntermediate.Add(channel.AnalysisChannelProperties.Id, intermediates);
                    list = (ListMetadata)listMetadata;
                }
                catch (Exception exc)
                {
                    // The exception is logged at debug level, unwrapped when it wraps a single
                    // inner exception, and its message becomes the channel error; the next channel
                    // is then processed.
                    m_logger.LogDebug(exc, "EvaluateMetadata failed");
                    exc = exc.UnwrapIfSingle();
                    channel.ErrorMessage = exc.Message;
                    continue;
                }

                // Builds a lookup from key value to source channel ids, using only input lists
                // that share the result's AttributeKey. It is used to find a description source
                // for each result item.
                var lookupByListKeyValue = channel.ExpressionIdentifiers
                    .Select(e => internalData.AliasChannelMap[e.itemIdentifier.Name])
                    .Where(a => a.Properties.IsList)
                    .Select(a => lists.ListFromListId(a.Properties.AnalysisChannelId))
                    .Where(l => l.ListMeta.AttributeKey == list.AttributeKey)
                    .SelectMany(l => l.ListMeta.Items.Zip(l.ChannelIds, (i, channelId) => (i.KeyValue, channelId)))
                    .ToLookup(t => t.KeyValue, t => t.channelId);

                var channelIds = new List<string>(list.Items.Count);
                var channelItems = new List<ListChannelMetadata>(list.Items.Count);

                foreach (var item in list.Items)
                {
                    // Items with an error are dropped only in Exclude mode; in other modes they
                    // become error results.
                    if (item.Error == null || properties.SelectedMissingInputMode != MissingInputMode.Exclude)
                    {
                        // Item ids are the output channel id followed by the key value's id, so
                        // each item is unique within this channel.
                        var id = channel.AnalysisChannelProperties.Id + item.KeyValue.GetId();
                        channelIds.Add(id);
                        channelItems.Add(item);
                        MetaAttributeCollection meta = null;
                        string description = null;

                        //If there are meta, it was an success in combining inputs
                        if (item.ResultMeta != null)
                        {
                            var entity = lookupByListKeyValue[item.KeyValue].First();

                            description = inputsWithLookup[entity];

                            // A single-identifier formula copies the item metadata with a
                            // FullDescription; otherwise the calculated-series intersection of the
                            // item metadata is used.
                            if (isSingleIdentifier)
                            {
                                meta = new MetaAttributeCollection(item.ResultMeta, true) { { "FullDescription", description } };
                            }
                            else
                            {
                                meta = MetaAttributeCollectionUtilities.IntersectAttributesForCalculatedSeries(
                                    item.ResultMeta.Yield(), m_entityDefinitionCollectionSource);
                            }

                            if (!string.IsNullOrEmpty(frequencyString) && !meta.ContainsAny("Frequency"))
                            {
                                meta.SetValue("Frequency", frequencyString);
                            }

                            meta.SetValue("FullDescription", description);
                            meta.SetValue("ListDescription", new TitleWithMetadata(resultDescription));
                            meta.MakeReadOnly();
                        }

                        // For an erroneous item, the stored description is the error text and the
                        // metadata is null.
                        StoreListItemResult(channel, id, item.Error ?? description, meta, channel.AnalysisChannelProperties.Id, item.Error);

                        if (meta != null)
                        {
                            allMetas.Add(meta);
                        }
                    }
                }

                // A list with no remaining items is reported as an error, and no list result is
                // stored for it.
                if (channelIds.Count != 0)
                {
                    channel.Description = resultDescription;
                    result.Lists.StoreListChannelCalculationResult(new ListChannelCalculationResult(channel.AnalysisChannelProperties.Id, resultDescription,
                        false,
                        channelIds, new ListMetadata(list.Family, list.AttributeKey, channelItems, null)));
                }
                else
                {
                    channel.ErrorMessage = "The resulting list is empty.";
                }
            }

            // The scalar metadata comes before the list item metadata. Zip over channelMetas
            // therefore consumes only the first channelMetas.Count unique titles, which belong to
            // the scalar channels, while the list items still influence the common title.
            var commonTitles = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities(DataServiceDefinitionName.TimeSeries,
                channelMetas.Select(v => v.meta).Concat(allMetas), null, EmptyTitleTreatment.RunningNumberPerNull,
                cancellationToken).ConfigureAwait(false);

            foreach (var ((channel, meta), uniqueTitle) in channelMetas.Zip(commonTitles.UniqueTitles, (m, t) => (m, t)))
            {
                var title = uniqueTitle;

                // With CustomDescriptionFromAlias, the title comes from the channel's own metadata
                // instead of the uniqueness-adjusted title.
                if (channel.Properties.ExpressionDescriptionMode == ExpressionDescriptionMode.CustomDescriptionFromAlias)
                {
                    title = await m_titleGenerator.GetTitleForEntity(DataServiceDefinitionName.TimeSeries, meta,
                        null, cancellationToken).ConfigureAwait(false);
                }

                channel.Description = title;

                var overallChannelCalculationResult =
                    new ChannelCalculationResult(channel.AnalysisChannelProperties.Id,
                        channel.AnalysisChannelProperties.Id, title,
                        meta, false, null);
                result.TimeSeries.StoreChannelCalculationResult(overallChannelCalculationResult);
                channel.ChannelCalculationResults.Add(overallChannelCalculationResult);
            }

            return commonTitles.CommonTitle;
        }

        /// <summary>
        /// Chooses a list channel's description by mode. It formats the expression with
        /// replacements, uses the custom text, or flattens the expression text, and returns null
        /// for any other mode.
        /// </summary>
        private static string GetListDescription(InternalFormulaChannel channel, bool isSingleIdentifier,
            Dictionary<IParseTree, string> replacements, Dictionary<string, FormulaAliasChannel> aliasChannelMap)
        {
            switch (channel.Properties.ExpressionDescriptionMode)
            {
                case ExpressionDescriptionMode.TwoPieceString:
                case ExpressionDescriptionMode.CustomDescriptionFromAlias:
                    return FormatListDescription(channel, isSingleIdentifier, replacements, aliasChannelMap);
                case ExpressionDescriptionMode.CustomDescription:
                    return channel.Properties.CustomDescription;
                case ExpressionDescriptionMode.ExpressionOnly:
                    // Line breaks are flattened into spaces. For example, "a\r\nb" becomes "a b".
                    return channel.Properties.SeriesExpression.Replace("\r\n", " ").Replace("\n", " ");
                default:
                    return null;
            }
        }

        private static string FormatListDescription(InternalFormulaChannel channel, bool isSingleIdentifier,
            Dictionary<IParseTree, string> replacements, Dictionary<string, FormulaAliasChannel> aliasChannelMap)
        {
            // The formula is formatted with the replacement titles unless it is a single
            // identifier without a document variable; in that case the alias's own description is
            // used.
            if (!isSingleIdentifier || channel.ParsedFormula.ReferencesDocumentVariable)
            {
                return channel.ParsedFormula.Format(replacements, true, true, true);
            }

            return aliasChannelMap[channel.ExpressionIdentifiers.Single().itemIdentifier.Name].Description;
        }

        private static void AddReplacementsForDocumentVariables(InternalFormulaChannel channel, Dictionary<IParseTree, string> replacements)
        {
            // Nodes annotated as document variables are shown by the variable's name rather than a
            // series title.
            foreach (var (tree, annotation) in channel.ParsedFormula.Annotations)
            {
                if (annotation.FormulaDocumentVariable != null)
                {
                    replacements[tree] = annotation.FormulaDocumentVariable.Name;
                }
            }
        }

        /// <summary>
        /// Builds the read-only metadata for a scalar output from its input metadata, chosen by
        /// description mode, and adds the fallback frequency when none is present.
        /// Single-identifier branches read the first collection, so the list must not be empty
        /// there.
        /// </summary>
        private async Task<MetaAttributeCollection> GenerateMetadata(InternalFormulaChannel channel, List<MetaAttributeCollection> metaAttributeCollections, string frequencyString, bool isSingleIdentifier, CancellationToken cancellationToken)
        {
            MetaAttributeCollection meta;

            if (channel.Properties.ExpressionDescriptionMode == ExpressionDescriptionMode.CustomDescription)
            {
                if (isSingleIdentifier)
                {
                    // A single input is copied with AnalysesDescription hidden; several inputs are
                    // intersected. In both cases FullDescription is replaced by the custom text.
                    meta = new MetaAttributeCollection(metaAttributeCollections[0]);
                    meta.Hide("AnalysesDescription");
                }
                else
                {
                    meta = MetaAttributeCollectionUtilities.IntersectAttributesForCalculatedSeries(
                        metaAttributeCollections, m_entityDefinitionCollectionSource);
                }

                meta.Remove("FullDescription");
                meta.Add("FullDescription", channel.Properties.CustomDescription ?? string.Empty);
            }
            else if (channel.Properties.ExpressionDescriptionMode == ExpressionDescriptionMode.ExpressionOnly)
            {
                // The inputs are intersected, and FullDescription becomes the expression text with
                // its line breaks flattened.
                meta = MetaAttributeCollectionUtilities.IntersectAttributesForCalculatedSeries(
                    metaAttributeCollections, m_entityDefinitionCollectionSource);
                meta.Remove("FullDescription");
                meta.Add("FullDescription", channel.Properties.SeriesExpression?.Replace("\r\n", " ").Replace("\n", " ") ?? string.Empty);
            }
            else if (channel.Properties.ExpressionDescriptionMode == ExpressionDescriptionMode.CustomDescriptionFromAlias)
            {
                // This mode starts from a copy of the description alias's metadata. A non-blank
                // AnalysisText is appended to any existing AnalysesDescription. For example, an
                // existing "Seasonally adjusted" plus "Growth" gives "Seasonally adjusted,
                // Growth".
                meta = new MetaAttributeCollection(channel.DescriptionEntityMetadata);

                if (!string.IsNullOrWhiteSpace(channel.Properties.AnalysisText))
                {
                    var analysisText = channel.Properties.AnalysisText;

                    if (meta.TryGetFirstValue<string>("AnalysesDescription", out var existingText))
                    {
                        analysisText = existingText + ", " + analysisText;
                    }

                    meta.Remove("AnalysesDescription");
                    meta.Add("AnalysesDescription", analysisText);
                }
            }
            else if (isSingleIdentifier && !channel.ParsedFormula.Annotations.Values.Any(a => a.FormulaDocumentVariable != null))
            {
                // A bare single identifier without document variables simply copies its input
                // metadata.
                meta = new MetaAttributeCollection(metaAttributeCollections[0]);
            }
            else
            {
                // Otherwise the inputs are intersected and an ExpressionDescription is built by
                // formatting the formula with a title in place of each identifier.
                IEnumerable<string> titles;

                meta = MetaAttributeCollectionUtilities.IntersectAttributesForCalculatedSeries(
                    metaAttributeCollections, m_entityDefinitionCollectionSource);

                // With one identifier, the title is its FullDescription, then its Description in
                // the database language, and otherwise the identifier names. Several identifiers
                // get generated unique titles.
                if (channel.ExpressionIdentifiers.Count == 1)
                {
                    var metaAttributeCollection = metaAttributeCollections[0];

                    if (metaAttributeCollection.TryGetFirstString("FullDescription", m_dbLanguageAccessor.Language, out string fullDescription))
                    {
                        titles = fullDescription.Yield();
                    }
                    else if (metaAttributeCollection.TryGetFirstString("Description", m_dbLanguageAccessor.Language, out string description))
                    {
                        titles = description.Yield();
                    }
                    else
                    {
                        titles = channel.ExpressionIdentifiers.Select(i => i.itemIdentifier.Name);
                    }
                }
                else
                {
                    titles = (await m_titleGenerator.GetCommonAndUniqueTitlesForEntities(DataServiceDefinitionName.TimeSeries,
                    metaAttributeCollections, null, EmptyTitleTreatment.RunningNumberPerNull, cancellationToken).ConfigureAwait(false)).UniqueTitles;
                }

                var uniqueTitles = titles.Select(t => t.Contains(',') ? $"\"{t}\"" : t).ToList();

                var replacements = new Dictionary<IParseTree, string>(channel.ExpressionIdentifiers.Count);

                // Each identifier node takes the title at the same index, so the title list must
                // be at least as long as the identifier list.
                channel.ExpressionIdentifiers.ForEachWithIndex((identifier, index) =>
                    replacements[identifier.syntaxTree] = uniqueTitles[index]);

                AddReplacementsForDocumentVariables(channel, replacements);

                var resultDescription = channel.ParsedFormula.Format(replacements, true, true, true);

                // An existing, different ExpressionDescription is extended with ", " and the new
                // text, and an identical one is left as it is. For example, "A" plus "B/C" gives
                // "A, B/C".
                if (!string.IsNullOrEmpty(resultDescription))
                {
                    if (meta.TryGetFirstValue<string>("ExpressionDescription", out var existingDescription))
                    {
                        if (existingDescription != resultDescription)
                        {
                            meta.Remove("ExpressionDescription");
                            meta.Add("ExpressionDescription", existingDescription + ", " + resultDescription);
                        }
                    }
                    else
                    {
                        meta.Remove("ExpressionDescription");
                        meta.Add("ExpressionDescription", resultDescription);
                    }
                }
            }

            // The shared frequency is added only when no Frequency attribute is present, so an
            // input's own frequency is never overwritten.
            if (!string.IsNullOrEmpty(frequencyString) && !meta.ContainsAny("Frequency"))
            {
                meta.Remove("Frequency");
                meta.Add("Frequency", frequencyString);
            }

            // The metadata is frozen before being returned, as callers store it directly in output
            // results.
            meta.MakeReadOnly();
            return meta;
        }
    }
}
