/*
 * Runs a rolling least-squares regression over time series in two phases that share one
 * RegressionAnalysisState stored in the result's InternalSettings. DoAnnounce must run first: it
 * loads the properties, decides which input channels are regression inputs and which pass through
 * unchanged, and creates the empty output channels for each model. DoCalculate then reads that
 * state, builds aligned input data for every model, and fits the models in parallel. Within a
 * model, a window of fixed length slides one observation at a time, and each position gets its own
 * regression. Each window's statistics, last estimate, last residual and coefficients become one
 * value of the output series. DoCalculate leaves a flag on the state so that later calls skip the
 * work until DoAnnounce replaces the state.
 */
using ZallaRen.Analytics.Analyses.Regression;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.RollingRegression;
using ZallaRen.AnalyticsProperties.Analyses.Regression;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.DataSeries;
using ZallaRen.Numerical;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Analyses.RollingRegression
{
    /// <summary>
    /// The only instance fields are the converter and the record factory given to the constructor;
    /// everything that changes between calculations lives in the state object kept on the
    /// CalculationResult.
    /// </summary>
    public sealed class RollingRegressionAnalysis : IAnalysis
    {
        /// <summary>
        /// Returns a summary of rolling regression analysis.
        /// </summary>
        public static RollingRegressionAnalysisInformation RollingRegressionAnalysisInformation { get;  } = new RollingRegressionAnalysisInformation();

        /// <summary>
        /// A usage count is recorded under a fixed key each time an instance is built, not each
        /// time a calculation runs.
        /// </summary>
        public RollingRegressionAnalysis(IConverter converter, IUsageCounter usageCounter, IRecordFactory recordFactory)
        {
            m_converter = converter;
            usageCounter.Increment("Framework.Analysis.RollingRegression");
            m_recordFactory = recordFactory;
        }

        // Instance variable, does not change between calculations
        private readonly IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;

        /// <summary>
        /// Exposes the shared static information object through the IAnalysis interface.
        /// </summary>
        public IAnalysisInformation AnalysisInformation => RollingRegressionAnalysisInformation;

        /// <summary>
        /// Announcing reads only channel ids, descriptions, metadata and error messages, never
        /// observation values, which fits this flag being false.
        /// </summary>
        public bool NeedDataForAnnouncement => false;

        /// <summary>
        /// DoAnnounce returns a completed true on every path, including the early exits. When
        /// nothing has changed, it keeps the previous state. Otherwise it rebuilds the state, the
        /// pass-through channels and one output state per model, keyed by the model's
        /// OutputChannelId.
        /// </summary>
        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // On this early exit the old InternalSettings stay in place, including its
            // DoNotRecalculate flag, so the next DoCalculate may return at once without
            // recomputing.
            if (!RegressionAnalysis.CheckForAnyChange(analysisProperties, inputData, result))
            {
                return TaskUtilities.CompletedTrue;
            }

            // Clearing first makes sure no channels stored by an earlier announce remain before
            // the result is set up for the new variables.
            result.ClearAll();
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

            var commonProperties = new RollingRegressionProperties();
            analysisProperties.LoadRecord(commonProperties, m_converter);

            // A fresh state object replaces the old one, so DoNotRecalculate starts at its default
            // and the next DoCalculate does the full work. DoCalculate later casts Properties back
            // to RollingRegressionProperties.
            var stateSetting = new RegressionAnalysisState();
            stateSetting.Properties = commonProperties;
            result.InternalSettings = stateSetting;

            var models = commonProperties.Models.RegressionModels;
            // The models list lives inside commonProperties, so a default model added here becomes
            // part of the properties kept on the state. Later loops therefore always see at least
            // one model.
            if (!models.Any())
            {
                models.Add(new RegressionModelDefinition { ModelName = "Model 1", NeedsSaveAll = true }.WithRollingProperties());
            }

            // Store the lists
            AnalysisHelper.StoreListsAsInternalSettings(m_converter, inputData, analysisProperties, result, c => !c.IsOrdinal);

            // Setup all inputs to list
            RegressionAnalysis.SetupListData(m_recordFactory, inputData, models);

            // This set holds the channel ids of every series definition, across all models, that
            // is marked IncludeInRegressionCalculation. A channel used by several models appears
            // once.
            var inputChannelsWithWeights = models
                .SelectMany(m => m.SeriesDefinitions.Definitions.Where(d => d.IncludeInRegressionCalculation))
                .ToHashSet(d => d.ChannelId);

            // channelDescriptions and descriptionsById are keyed by the strings GetDependentModels
            // returns, and are read back with each model's OutputChannelId to label that model's
            // outputs. inputMeta is keyed by input channel id and feeds the coefficient channel
            // setup.
            var channelDescriptions = new Dictionary<string, MetaAttributeCollection>();
            var descriptionsById = new Dictionary<string, string>();
            var inputMeta = new Dictionary<string, MetaAttributeCollection>();

            // Every input channel gets its internal settings stored, whether it becomes a
            // regression input, a pass-through, or both.
            foreach (ChannelCalculationResult channel in inputData.TimeSeries.ChannelCalculationResults)
            {
                var channelProperties = analysisProperties.GetOrCreateChannelProperties(channel.Id);
                result.StoreInternalChannelSettings(new InternalChannelSettings(channelProperties, channel));

                // When several models name the same dependent channel, each of those models gets
                // this channel's metadata and description.
                var dependentModels = RegressionAnalysis.GetDependentModels(channel.Id, models);
                if (dependentModels.Count > 0)
                {
                    foreach (var dependentModel in dependentModels)
                    {
                        channelDescriptions[dependentModel] = channel.MetaAttributes;
                        descriptionsById[dependentModel] = channel.Description;
                    }

                    // The ContainsKey checks here and below keep a channel from being stored twice
                    // when it is both a dependent and an input. Without them, Dictionary.Add would
                    // throw on the second insert.
                    if (commonProperties.OutputDependentSeries && !stateSetting.PassThroughChannels.ContainsKey(channel.Id))
                    {
                        var channelResult = new ChannelCalculationResult(channel);
                        result.TimeSeries.StoreChannelCalculationResult(channelResult);
                        stateSetting.PassThroughChannels.Add(channelResult.Id, channelResult);
                    }
                }

                // An input channel is echoed to the output only when OutputIndependentSeries is
                // set and the channel takes part in some model's regression.
                var hasWeight = inputChannelsWithWeights.Contains(channel.Id);
                if (commonProperties.OutputIndependentSeries)
                {
                    if (hasWeight && !stateSetting.PassThroughChannels.ContainsKey(channel.Id))
                    {
                        var channelResult = new ChannelCalculationResult(channel);
                        result.TimeSeries.StoreChannelCalculationResult(channelResult);
                        stateSetting.PassThroughChannels.Add(channelResult.Id, channelResult);
                    }
                }

                // Regression inputs are recorded as actual inputs, and their metadata is kept for
                // naming the coefficient channels.
                if (inputChannelsWithWeights.Contains(channel.Id))
                {
                    // Take this one for calculation
                    stateSetting.ActualInputChannelSettings.Add(new InternalChannelSettings(channelProperties, channel).Id, new InternalChannelSettings(channelProperties, channel));
                    inputMeta.Add(channel.Id, channel.MetaAttributes);

                    // Each input with a Frequency attribute overwrites the setting, so the last
                    // such channel in input order decides the frequency.
                    if (channel.MetaAttributes != null && channel.MetaAttributes.TryGetFirstValue<string>("Frequency", out var freqStr))
                    {
                        commonProperties.Frequency = WellKnownAttributeNames.ParseFrequency(freqStr);
                    }
                }
                else if (!stateSetting.PassThroughChannels.ContainsKey(channel.Id))
                {
                    var resultChannelResult = new ChannelCalculationResult(channel);
                    if (!stateSetting.CoverFullInputCalendar && string.IsNullOrEmpty(channel.ErrorMessage))
                    {
                        // If one channel is full calendar, this is enough for this strategy
                        stateSetting.CoverFullInputCalendar = true;
                    }
                    result.TimeSeries.StoreChannelCalculationResult(resultChannelResult);
                    stateSetting.PassThroughChannels.Add(resultChannelResult.Id, resultChannelResult);
                }
            }

            // The lists are copied only for the channels collected as pass-throughs.
            inputData.CopyPassThroughLists(result, stateSetting.PassThroughChannels.Values);

            // With no regression inputs at all, OutputSettings stays empty. DoCalculate then finds
            // no output state for any model and computes nothing.
            if (stateSetting.ActualInputChannelSettings.Count == 0)
            {
                return TaskUtilities.CompletedTrue;
            }

            // The model name is added to output names only when there are at least two models. For
            // example, with "Model 1" and "Model 2" the r2 name becomes "r2, Model 1".
            bool modelSuffixNeeded = models.Count > 1;

            // Setup output channels for cache
            foreach (var model in models)
            {
                // Check that we have some input
                if (!model.SeriesDefinitions.Definitions.Any(a => a.IncludeInRegressionCalculation))
                {
                    continue;
                }

                // Check that only one dependent series is selected
                if (model.SeriesDefinitions.Definitions.Count(a => a.IsDependentSeries) > 1)
                {
                    if (!model.EstimationChannelId.IsNullOrEmpty())
                    {
                        result.TimeSeries.StoreChannelCalculationResult(new ChannelCalculationResult(model.EstimationChannelId, "More than one depending series selected", "More than one depending series selected", false, null));
                    }

                    continue;
                }

                var outputChannelId = model.OutputChannelId;
                var outputChannelSuffix = string.Empty;
                if (modelSuffixNeeded)
                {
                    outputChannelSuffix = ", " + model.ModelName;
                }

                // When no dependent channel matched this key, meta and dependentDescription stay
                // null and are passed on as null.
                channelDescriptions.TryGetValue(outputChannelId, out var meta);
                descriptionsById.TryGetValue(outputChannelId, out var dependentDescription);

                // This per-model state collects every output channel created below and is read
                // back by CalculateOneModel to attach the computed series.
                var outputState = new RegressionAnalysisOutputChannelState();

                // Each optional statistic channel needs both its Include flag and a non-empty
                // channel id. Its description joins the dependent channel's description with the
                // statistic name and the model suffix.
                if (model.IncludeR2 && !model.R2ChannelId.IsNullOrEmpty())
                {
                    const string name = "r2";
                    var attrs = RegressionAnalysis.CreateChannelMetaAttributes(name + outputChannelSuffix, meta);
                    outputState.R2 = new ChannelCalculationResult(model.R2ChannelId, model.R2ChannelId, dependentDescription.JoinNotEmptyWithComma(name + outputChannelSuffix), attrs, false, null);
                    result.TimeSeries.StoreChannelCalculationResult(outputState.R2);
                }

                if (model.IncludeDurbinWatson && !model.DurbinWatsonChannelId.IsNullOrEmpty())
                {
                    const string name = "durbin-watson";
                    var attrs = RegressionAnalysis.CreateChannelMetaAttributes(name + outputChannelSuffix, meta);
                    outputState.DurbinWatson = new ChannelCalculationResult(model.DurbinWatsonChannelId, model.DurbinWatsonChannelId, dependentDescription.JoinNotEmptyWithComma(name + outputChannelSuffix), attrs, false, null);
                    result.TimeSeries.StoreChannelCalculationResult(outputState.DurbinWatson);
                }

                if (model.IncludeSchwarz && !model.SchwarzChannelId.IsNullOrEmpty())
                {
                    const string name = "schwarz";
                    var attrs = RegressionAnalysis.CreateChannelMetaAttributes(name + outputChannelSuffix, meta);
                    outputState.Schwarz = new ChannelCalculationResult(model.SchwarzChannelId, model.SchwarzChannelId, dependentDescription.JoinNotEmptyWithComma(name + outputChannelSuffix), attrs, false, null);
                    result.TimeSeries.StoreChannelCalculationResult(outputState.Schwarz);
                }

                // The predicted-values channel depends only on a non-empty estimation channel id;
                // there is no Include flag for it.
                if (!model.EstimationChannelId.IsNullOrEmpty())
                {
                    const string name = "predicted";
                    var attrs = RegressionAnalysis.CreateChannelMetaAttributes(name + outputChannelSuffix, meta);
                    outputState.RegressionChannelResult = new ChannelCalculationResult(model.EstimationChannelId, model.EstimationChannelId, dependentDescription.JoinNotEmptyWithComma(name + outputChannelSuffix), attrs, false, null);
                    result.TimeSeries.StoreChannelCalculationResult(outputState.RegressionChannelResult);
                }

                if (model.OutputResidualsSeries && !model.ResidualsChannelId.IsNullOrEmpty())
                {
                    const string name = "residuals";
                    var attrs = RegressionAnalysis.CreateChannelMetaAttributes(name + outputChannelSuffix, meta);
                    outputState.ResidualsChannelResult = new ChannelCalculationResult(model.ResidualsChannelId, model.ResidualsChannelId, dependentDescription.JoinNotEmptyWithComma(name + outputChannelSuffix), attrs, false, null);
                    result.TimeSeries.StoreChannelCalculationResult(outputState.ResidualsChannelResult);
                }

                // Coefficient, p-value and t-value channels share one setup pass, which runs when
                // at least one of the three is requested.
                if (model.IncludeCoefficients || model.IncludePValues || model.IncludeTValues)
                {
                    AddCoefficientOutputChannels(model, inputMeta, outputChannelSuffix, outputState, result);
                }

                // Only models that reach this point get an output state; the models skipped by the
                // checks above produce no regression results.
                stateSetting.OutputSettings.Add(outputChannelId, outputState);
            }

            return TaskUtilities.CompletedTrue;
        }

        /// <summary>
        /// Walks the input channels in order and takes the first definition whose ChannelId matches
        /// each one. Definitions whose channel is not among the inputs are dropped. For example,
        /// inputs [A, B] and definitions [B, C, A] give [A, B].
        /// </summary>
        private static List<RegressionSeriesDefinition> OrderSeriesDefinitionsByInputChannel(RegressionModelDefinition model, IEnumerable<InternalChannelSettings> inputChannels)
        {
            var definitions = model.SeriesDefinitions.Definitions;
            var returnValues = new List<RegressionSeriesDefinition>(definitions.Count);
            foreach (var channel in inputChannels)
            {
                var definition = definitions.FirstOrDefault(a => a.ChannelId == channel.Id);
                if (definition != null)
                {
                    returnValues.Add(definition);
                }
            }

            return returnValues;
        }

        /// <summary>
        /// Registers the coefficient, p-value and t-value output channels in channelState through
        /// AddModelOutputSeries. CalculateOneModel pairs the j-th registered channel of a kind with
        /// row j of the computed values, so the order of registration here decides which channel
        /// receives which beta.
        /// </summary>
        private static void AddCoefficientOutputChannels(RegressionModelDefinition model, Dictionary<string, MetaAttributeCollection> inputChannelMeta, string modelSuffix, RegressionAnalysisOutputChannelState channelState, CalculationResult result)
        {
            // Order the definitions by the order of this calculation
            var definitions = OrderSeriesDefinitionsByInputChannel(model, result.InternalChannelSettings);

            var count = definitions.Count;
            for (var i = 0; i < count; i++)
            {
                var definition = definitions[i];
                if (!definition.IncludeInRegressionCalculation)
                {
                    continue;
                }

                // A definition whose channel is not a regression input has no entry in
                // inputChannelMeta, so it gets no output channels.
                if (!inputChannelMeta.TryGetValue(definition.ChannelId, out var meta))
                {
                    continue;
                }

                // The dependent series' entry stands for the intercept term, and every other
                // series stands for its own coefficient.
                string baseNameSub;
                if (definition.IsDependentSeries)
                {
                    baseNameSub = "intercept" + modelSuffix;
                }
                else
                {
                    baseNameSub = "coefficient" + modelSuffix;
                }

                var attrsBase = RegressionAnalysis.CreateChannelMetaAttributes(baseNameSub, meta);

                // The lag range comes from the dependent-lag specification for the dependent
                // series and from the ordinary lag specification for the others.
                var lagRange = GetLagRange(definition);

                // In the lagged case the dependent series may add intercept channels, and then
                // each lag adds its own set of channels. The ids are model channel id, plus series
                // channel id, plus "lag" and the lag number; p-values and t-values append "p" and
                // "t". For example, model "M", series "X", lag 2 gives "MXlag2", "MXlag2p" and
                // "MXlag2t".
                if (lagRange.HasLags)
                {
                    // Lagged variables are part of the model

                    if (definition.IsDependentSeries && !model.NoIntercept)
                    {
                        // The dependent series itself gives the intercept.
                        var id = model.ChannelId + definition.ChannelId;

                        if (model.IncludeCoefficients)
                        {
                            var outputChannel = new ChannelCalculationResult(id, id, definition.Description.JoinNotEmptyWithComma(baseNameSub), attrsBase, false, null);
                            // The intercept channels are registered with the flag set to true for
                            // every kind: coefficient, p-value and t-value.
                            channelState.AddModelOutputSeries(model.ChannelId, outputChannel, true, RollingRegressionOutputChannelType.Coefficient);
                            result.TimeSeries.StoreChannelCalculationResult(outputChannel);
                        }

                        if (model.IncludePValues)
                        {
                            // p-values:  p-value, T-Stats, or T-Values: The t-stats are use the students t distribution to calculate p-values for hypothesis
                            var pvalueNameSub = "p-values";
                            if (definition.IsDependentSeries)
                            {
                                pvalueNameSub = "intercept, " + pvalueNameSub;
                            }

                            var attrs = RegressionAnalysis.CreateChannelMetaAttributes(pvalueNameSub, meta);
                            var outputChannel = new ChannelCalculationResult(id + "p", id, definition.Description.JoinNotEmptyWithComma(pvalueNameSub), attrs, false, null);
                            channelState.AddModelOutputSeries(model.ChannelId, outputChannel, true, RollingRegressionOutputChannelType.PValue);
                            result.TimeSeries.StoreChannelCalculationResult(outputChannel);
                        }

                        if (model.IncludeTValues)
                        {
                            // t-values  : t values
                            var valueNameSub = "t-values";
                            if (definition.IsDependentSeries)
                            {
                                valueNameSub = "intercept, " + valueNameSub;
                            }

                            var attrs = RegressionAnalysis.CreateChannelMetaAttributes(valueNameSub, meta);
                            var outputChannel = new ChannelCalculationResult(id + "t", id, definition.Description.JoinNotEmptyWithComma(valueNameSub), attrs, false, null);
                            channelState.AddModelOutputSeries(model.ChannelId, outputChannel, true, RollingRegressionOutputChannelType.TValue);
                            result.TimeSeries.StoreChannelCalculationResult(outputChannel);
                        }
                    }

                    foreach (var lag in lagRange.Lags)
                    {
                        // Lag 0 of the dependent series is skipped; only its earlier values get
                        // coefficient channels.
                        if (definition.IsDependentSeries && lag == 0)
                        {
                            continue;
                        }

                        string baseName;
                        if (definition.IsDependentSeries)
                        {
                            baseName = "coefficient lag " + lag + modelSuffix;
                        }
                        else
                        {
                            baseName = "coefficient lag " + lag + modelSuffix;
                        }

                        var id = model.ChannelId + definition.ChannelId + "lag" + lag;
                        if (model.IncludeCoefficients)
                        {
                            var attrs = RegressionAnalysis.CreateChannelMetaAttributes(baseName, meta);
                            // Unlike the p-value and t-value channels, the lag coefficient's
                            // description is its base name alone, without the series description.
                            var outputChannel = new ChannelCalculationResult(id, id, baseName, attrs, false, null);
                            channelState.AddModelOutputSeries(model.ChannelId, outputChannel, false, RollingRegressionOutputChannelType.Coefficient);
                            result.TimeSeries.StoreChannelCalculationResult(outputChannel);
                        }

                        if (model.IncludePValues)
                        {
                            // p-values:  p-value, T-Stats, or T-Values: The t-stats are use the students t distribution to calculate p-values for hypothesis
                            var pvalueName = "p-values " + lag + modelSuffix;

                            var attrs = RegressionAnalysis.CreateChannelMetaAttributes(pvalueName, meta);
                            var outputChannel = new ChannelCalculationResult(id + "p", id, definition.Description.JoinNotEmptyWithComma(pvalueName), attrs, false, null);
                            // For lag channels the flag passed on follows whether the definition
                            // is the dependent series.
                            channelState.AddModelOutputSeries(model.ChannelId, outputChannel, definition.IsDependentSeries, RollingRegressionOutputChannelType.PValue);
                            result.TimeSeries.StoreChannelCalculationResult(outputChannel);
                        }

                        if (model.IncludeTValues)
                        {
                            // t-values  : t values
                            var valueName = "t-values " + lag + modelSuffix;

                            var attrs = RegressionAnalysis.CreateChannelMetaAttributes(valueName, meta);
                            var outputChannel = new ChannelCalculationResult(id + "t", id, definition.Description.JoinNotEmptyWithComma(valueName), attrs, false, null);
                            channelState.AddModelOutputSeries(model.ChannelId, outputChannel, definition.IsDependentSeries, RollingRegressionOutputChannelType.TValue);
                            result.TimeSeries.StoreChannelCalculationResult(outputChannel);
                        }
                    }
                }
                else
                {
                    // Without lags, a dependent series under NoIntercept produces no channels,
                    // because its only role here would be the intercept.
                    if (definition.IsDependentSeries && model.NoIntercept)
                    {
                        continue;
                    }

                    // The id has no suffix here, so the intercept or coefficient channel of series
                    // "X" in model "M" is "MX", with "MXp" and "MXt" for its p-values and
                    // t-values.
                    var id = model.ChannelId + definition.ChannelId;
                    if (model.IncludeCoefficients)
                    {
                        var outputChannel = new ChannelCalculationResult(id, id, definition.Description.JoinNotEmptyWithComma(baseNameSub), attrsBase, false, null);
                        channelState.AddModelOutputSeries(model.ChannelId, outputChannel, definition.IsDependentSeries, RollingRegressionOutputChannelType.Coefficient);
                        result.TimeSeries.StoreChannelCalculationResult(outputChannel);
                    }

                    if (model.IncludePValues)
                    {
                        // p-values:  p-value, T-Stats, or T-Values: The t-stats are use the students t distribution to calculate p-values for hypothesis
                        var pvalueNameSub = "p-values";
                        if (definition.IsDependentSeries)
                        {
                            pvalueNameSub = "intercept, " + pvalueNameSub;
                        }

                        var attrs = RegressionAnalysis.CreateChannelMetaAttributes(pvalueNameSub, meta);
                        var outputChannel = new ChannelCalculationResult(id + "p", id, definition.Description.JoinNotEmptyWithComma(pvalueNameSub), attrs, false, null);
                        channelState.AddModelOutputSeries(model.ChannelId, outputChannel, definition.IsDependentSeries, RollingRegressionOutputChannelType.PValue);
                        result.TimeSeries.StoreChannelCalculationResult(outputChannel);
                    }

                    if (model.IncludeTValues)
                    {
                        // t-values  : t values
                        var valueNameSub = "t-values";
                        if (definition.IsDependentSeries)
                        {
                            valueNameSub = "intercept, " + valueNameSub;
                        }

                        var attrs = RegressionAnalysis.CreateChannelMetaAttributes(valueNameSub, meta);
                        var outputChannel = new ChannelCalculationResult(id + "t", id, definition.Description.JoinNotEmptyWithComma(valueNameSub), attrs, false, null);
                        channelState.AddModelOutputSeries(model.ChannelId, outputChannel, definition.IsDependentSeries, RollingRegressionOutputChannelType.TValue);
                        result.TimeSeries.StoreChannelCalculationResult(outputChannel);
                    }
                }
            }
        }

        // Parse the lag specification

        private static RegressionLagRange GetLagRange(RegressionSeriesDefinition definition)
        {
            var range = new RegressionLagRange();
            var text = definition.IsDependentSeries ? definition.DependentLagRangeSpecification : definition.LagRangeSpecification;
            range.UpdateFromSpecificationText(text);
            return range;
        }

        /// <summary>
        /// DoCalculate needs the state set by DoAnnounce and throws without it. Models run in
        /// parallel, capped at the processor count. If any model reports cancellation, the
        /// remaining models stop, the method returns false, and DoNotRecalculate stays false so
        /// that a later call computes everything again.
        /// </summary>
        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            if (!(result.InternalSettings is RegressionAnalysisState stateSetting))
            {
                throw new ArgumentException("Error in Rolling Regression analysis. State was not set during announce.");
            }

            // This flag is set by an earlier completed run and cleared only by the fresh state
            // that DoAnnounce creates.
            if (stateSetting.DoNotRecalculate)
            {
                return TaskUtilities.CompletedTrue;
            }

            // DoAnnounce always stores a RollingRegressionProperties in Properties, so this cast
            // matches the state it created.
            var commonProperties = (RollingRegressionProperties)stateSetting.Properties;

            RegressionAnalysis.UpdateTitlesAndErrors(inputData, commonProperties.Models.RegressionModels);

            (var inputDataForAllModels, var commonCalendar) = GetInputDataForAllModels(result.InternalChannelSettings, stateSetting, commonProperties);

            // commonCalendar is null here when no model had valid input data.
            RegressionAnalysis.SetSeriesOrErrorValuesOnNonIncludedChannels(commonCalendar, stateSetting, inputData);

            // Do calculations in parallel, each for each model
            var isFinished = Parallel.ForEach(inputDataForAllModels, ProcessorCountParallelism, (input, loopState) =>
            {
                if (!CalculateOneModel(coordinator, input, stateSetting, commonProperties))
                {
                    // For cancel, to avoid unnecessary calculations
                    loopState.Stop();
                }
            }).IsCompleted;

            // false will tell that this calculation was aborted
            var returnValue = isFinished ? TaskUtilities.CompletedTrue : TaskUtilities.CompletedFalse;

            // The flag is set only when the calculation finished. Later calls then return
            // immediately until announce resets the state.
            stateSetting.DoNotRecalculate = isFinished;
            return returnValue;
        }

        /// <summary>
        /// CalculateOneModel returns false only when cancellation is seen. Every data problem is
        /// written as an error on the model's outputs and returns true, so the other models keep
        /// running.
        /// </summary>
        private static bool CalculateOneModel(
            ICalculationCoordinator coordinator,
            RegressionInputData input, 
            RegressionAnalysisState stateSetting,
            RollingRegressionProperties commonProperties)
        {
            var model = input.Model;
            // The output state is looked up by the model's ChannelId. A model with no state
            // registered has nothing to fill.
            if (!stateSetting.OutputSettings.TryGetValue(model.ChannelId, out var outputState))
            {
                // Nothing to calculate, because no results wanted
                return true;
            }

            if (!input.IsValid)
            {
                RegressionAnalysis.SetError(outputState, input.ErrorText, model);
                return true;
            }

            // A missing dependent series returns without setting any error on the outputs.
            var dependent = input.Dependent.Series;

            if (dependent == null)
            {
                // it is not valid, could mean that this model will not be calculated
                return true;
            }

            var calendar = dependent.Calendar;
            // The window length in observations is derived from the configured Length and
            // WindowUnit on the dependent series' calendar. A result below 1 is reported as an
            // error.
            int window = ObservationLengthEvaluator.GetObservationLength(calendar, commonProperties.Length, commonProperties.WindowUnit);
            if (window < 1)
            {
                RegressionAnalysis.SetError(outputState, "Window is too small, it must be larger than 1", model);
                return true;
            }

            SeriesIntersection seriesIntersection;
            try
            {
                if (coordinator.CancellationPending)
                {
                    return false;
                }

                // The list order is dependent first, then the independents in input order. Each
                // series is differenced when its channel asks for it. Independents without a
                // series are left out of the list.
                var observations = new List<ObservationValueCollection>
                {
                    input.CalculateDiffOnChannel(input.Dependent.Id) ? dependent.Observations.Difference() : dependent.Observations
                };
                foreach (var independent in input.Independents)
                {
                    var independentSeries = independent.Series;
                    if (independentSeries == null)
                    {
                        continue;
                    }

                    if (input.CalculateDiffOnChannel(independent.Id))
                    {
                        observations.Add(independentSeries.Observations.Difference());
                    }
                    else
                    {
                        observations.Add(independentSeries.Observations);
                    }
                }
                // The intersection aligns all observation collections on the dependent calendar
                // within the calculation range. An InvalidOperationException thrown while building
                // it becomes the model's error.
                seriesIntersection = new SeriesIntersection(observations, dependent.Calendar, commonProperties.CalculationRangeStart, commonProperties.CalculationRangeEnd, true);
            }
            catch (InvalidOperationException ex)
            {
                RegressionAnalysis.SetError(outputState, ex.Message, model);
                return true;
            }

            if (coordinator.CancellationPending)
            {
                return false;
            }

            // Sometimes the data can be missing between the original start and end, get the starting and ending points.
            (var inputVectors, var inputLevels) = GetInputVectors(seriesIntersection, input, model, outputState);
            if (inputVectors == null || inputLevels == null)
            {
                // No result to calculate
                return true;
            }
            // Degrees of freedom are the window length minus the number of vectors, which is the
            // independents plus one; NoIntercept adds one back. For example, a window of 12 with
            // two independents gives 12 - 3 = 9, and 10 without an intercept.
            int degreesOfFreedom = window - inputVectors.Length;
            if (model.NoIntercept)
            {
                degreesOfFreedom++;
            }
            if (degreesOfFreedom <= 0)
            {
                RegressionAnalysis.SetError(outputState, "Degrees of freedom is too low", model);
                return true;
            }

            if (coordinator.CancellationPending)
            {
                return false;
            }

            // This cannot be less than the window
            int count = inputVectors[0].Count - window + 1;
            if (count <= 0)
            {
                RegressionAnalysis.SetError(outputState, "The window length is larger than the data range", model);
                return true;
            }

            // don't store in observation collections because they are slower to append data to, because everything is validated several times...
            var r2Values = new double[count];
            var durbinWatsonValues = new double[count];
            var schwarzValues = new double[count];
            var estimateValues = new double[count];
            var residualValues = new double[count];

            // xValues has one row per registered coefficient channel and stays null when
            // coefficients are not requested. The rows are allocated only when first written,
            // which is why access to them is locked.
            double[][] xValues = null;
            IList<ChannelCalculationResult> outputCoefficients = null;
            if (model.IncludeCoefficients)
            {
                // outputSeries  : the coefficients
                outputCoefficients = outputState.GetOutputSeriesForModel(model.ChannelId, RollingRegressionOutputChannelType.Coefficient);
                xValues = new double[outputCoefficients.Count][];
            }

            (double[][] pValues, IList<ChannelCalculationResult> channelResults) pValues = default;
            if (model.IncludePValues)
            {
                var outputCoefficients2 = outputState.GetOutputSeriesForModel(model.ChannelId, RollingRegressionOutputChannelType.PValue);
                pValues = (new double[outputCoefficients2.Count][], outputCoefficients2);
            }

            (double[][] tValues, IList<ChannelCalculationResult> channelResults) tValues = default;
            if (model.IncludeTValues)
            {
                var outputCoefficients3 = outputState.GetOutputSeriesForModel(model.ChannelId, RollingRegressionOutputChannelType.TValue);
                tValues = (new double[outputCoefficients3.Count][], outputCoefficients3);
            }

            // Each iteration copies its own window slice of both the fitted and the level vectors
            // and fits one regression. Parallel.For reports IsCompleted false after
            // loopState.Stop, and this model then returns false as cancelled.
            if (!Parallel.For(0, count, ProcessorCountParallelism, (i, loopState) =>
            {
                var windowVectors = PrepareWindowVectors(i, window, inputVectors);
                var windowLevels = PrepareWindowVectors(i, window, inputLevels);
                RollingRegressionResult result;
                try
                {
                    result = CalculateRegression(windowVectors, windowLevels, input, coordinator, degreesOfFreedom);
                }
                catch (SingularException)
                {
                    r2Values[i] = double.NaN;
                    durbinWatsonValues[i] = double.NaN;
                    schwarzValues[i] = double.NaN;
                    residualValues[i] = double.NaN;
                    estimateValues[i] = double.NaN;
                    if (xValues != null)
                    {
                        lock (xValues)
                        {
                            for (int j = 0; j < xValues.Length; j++)
                            {
                                var part = xValues[j];
                                if (part == null)
                                {
                                    part = new double[count];
                                    xValues[j] = part;
                                }

                                part[i] = double.NaN;
                            }
                        }
                    }
                    return;
                }

                // A cancelled result has null Betas, so both conditions stop the whole window
                // loop.
                if (result.WasCancelled || result.Betas == null)
                {
                    loopState.Stop();
                    return;
                }
                // Estimate and residual are those of the last point in the window, so position i
                // reports on observation i + window - 1 of the intersection.
                estimateValues[i] = result.Estimate;
                residualValues[i] = result.Residual;
                r2Values[i] = result.R2;
                durbinWatsonValues[i] = result.DurbinWatson;
                schwarzValues[i] = result.Schwarz;

                // Access to X Values etc, this is not a Safe For Parallel Access collection, we need to lock this one
                if (xValues != null)
                {
                    lock (xValues)
                    {
                        // The lock covers the lazy creation of rows that several iterations may
                        // attempt at the same time.
                        AttachVectorValues(i, count, result.Betas, xValues);
                    }
                }

                var pValueValues = pValues.pValues;
                if (model.IncludePValues && pValueValues != null && result.PValues != null)
                {
                    lock (pValueValues)
                    {
                        AttachVectorValues(i, count, result.PValues, pValueValues);
                    }
                }
                var tValueValues = tValues.tValues;
                if (model.IncludeTValues && tValueValues != null && result.TValues != null)
                {
                    lock (tValueValues)
                    {
                        AttachVectorValues(i, count, result.TValues, tValueValues);
                    }
                }
            }).IsCompleted)
            {
                return false;
            }

            // xValues has zero rows only when coefficients were requested and the model registered
            // no coefficient channels; that case is reported as an error instead of attaching
            // series.
            if (xValues != null && xValues.Length == 0) // Only if there are linear dependencies for all values
            {
                RegressionAnalysis.SetError(outputState, "There were linear dependencies for all values", model);
                return true;
            }

            // Then we attach series for the outputted analysis TSResults
            var outputSeries = outputState.Schwarz;
            if (outputSeries != null)
            {
                var seriesObs = seriesIntersection.GetValues(new Vector(schwarzValues.ToArray()));
                outputState.Schwarz.Series = new Series(outputSeries.Id, null, seriesObs,
                    calendar, outputSeries.MetaAttributes);
            }

            outputSeries = outputState.DurbinWatson;
            if (outputSeries != null)
            {
                var seriesObs = seriesIntersection.GetValues(new Vector(durbinWatsonValues.ToArray()));
                outputState.DurbinWatson.Series = new Series(outputSeries.Id, null, seriesObs,
                    calendar,  outputSeries.MetaAttributes);
            }

            outputSeries = outputState.R2;
            if (outputSeries != null)
            {
                var seriesObs = seriesIntersection.GetValues(new Vector(r2Values.ToArray()));
                outputState.R2.Series = new Series(outputSeries.Id, null, seriesObs,
                    calendar, outputSeries.MetaAttributes);
            }

            outputSeries = outputState.ResidualsChannelResult;
            if (outputSeries != null)
            {
                var seriesObs = seriesIntersection.GetValues(new Vector(residualValues.ToArray()));
                outputState.ResidualsChannelResult.Series = new Series(outputSeries.Id, null, seriesObs,
                    calendar, outputSeries.MetaAttributes);
            }

            outputSeries = outputState.RegressionChannelResult;
            if (outputSeries != null)
            {
                var seriesObs = seriesIntersection.GetValues(new Vector(estimateValues.ToArray()));
                outputState.RegressionChannelResult.Series = new Series(outputSeries.Id, null, seriesObs,
                    calendar, outputSeries.MetaAttributes);
            }

            // The coefficient, p-value and t-value matrices are attached in the same way, with row
            // j going to the j-th channel of its kind.
            if (xValues != null && outputCoefficients != null)
            {
                AttachCoefficientOutput(calendar, seriesIntersection, xValues, "coefficients", outputCoefficients);
            }
            if (pValues.pValues != null && pValues.channelResults != null)
            {
                AttachCoefficientOutput(calendar, seriesIntersection, pValues.pValues, "p-values", pValues.channelResults);
            }
            if (model.IncludeTValues && tValues.channelResults != null)
            {
                AttachCoefficientOutput(calendar, seriesIntersection, tValues.tValues, "t-values", tValues.channelResults);
            }

            return true;
        }

        /// <summary>
        /// The rows match the channel list by index, because each matrix was sized from that same
        /// list's Count. A row that no window ever wrote stays null, and its channel gets an error
        /// message such as "No p-values generated for" followed by the channel description.
        /// </summary>
        private static void AttachCoefficientOutput(SeriesCalendar calendar, SeriesIntersection seriesIntersection, double[][] xValues, string coefficientKind, IList<ChannelCalculationResult> outputCoefficients)
        {
            for (int j = 0; j < xValues.Length; j++)
            {
                var vector = xValues[j];
                var outputSeries = outputCoefficients[j];
                if (outputSeries == null)
                {
                    continue;
                }
                if (vector == null)
                {
                    outputSeries.ErrorMessage = "No " + coefficientKind + " generated for " + outputSeries.Description;
                    continue;
                }

                var obs = seriesIntersection.GetValues(new Vector(vector.ToArray()));
                outputSeries.Series = new Series(outputSeries.Id, null, obs, calendar, outputSeries.MetaAttributes);
            }
        }

        /// <summary>
        /// Writes element j of one window's vector into column i of row j, creating the row with
        /// length size on first use. The vector must not have more elements than the matrix has
        /// rows.
        /// </summary>
        private static void AttachVectorValues(int i, int size, Vector vector, double[][] matrix)
        {
            for (int j = 0; j < vector.Count; j++)
            {
                var values = matrix[j];
                if (values == null)
                {
                    values = new double[size];
                    matrix[j] = values;
                }

                values[i] = vector[j];
            }
        }

        // Returns the window from cursor index on.
        private static Vector[] PrepareWindowVectors(int cursor, int window, Vector[] inputVectors)
        {
            var returnVectors = new Vector[inputVectors.Length];
            for (int j = 0; j < inputVectors.Length; j++)
            {
                var vector = inputVectors[j];
                var newVector = new Vector(window);
                returnVectors[j] = newVector;
                for (int i = 0; i < window; i++)
                {
                    newVector[i] = vector[i + cursor];
                }
            }

            return returnVectors;
        }

        /// <summary>
        /// Returns null for both arrays, after setting an error, when the series share no points.
        /// Otherwise index 0 is the dependent and 1 to n are the independents in input order, which
        /// matches the column order the regression and the coefficient channels use.
        /// </summary>
        private static (Vector[] channelVector, Vector[] channelLevel) GetInputVectors(SeriesIntersection seriesIntersection, RegressionInputData input, RegressionModelDefinition model, RegressionAnalysisOutputChannelState state)

        {
            // Get Diff Vectors (for dependent and independents)
            if (seriesIntersection.Count == 0)
            {
                RegressionAnalysis.SetError(state, "Found no values in common for the series", model);
                return (null, null);
            }

            // take all vectors from the intersection, the order is preserved.
            var inputVectors = new Vector[input.Independents.Count + 1];
            var inputLevels = new Vector[inputVectors.Length];

            var dependent = input.Dependent.Series;
            // The level vector always comes from the undifferenced observations, even when the
            // fitted vector is differenced.
            inputVectors[0] = seriesIntersection.GetVector(input.CalculateDiffOnChannel(input.Dependent.Id) ? dependent.Observations.Difference() : dependent.Observations);
            inputLevels[0] = seriesIntersection.GetVector(dependent.Observations);
            for (int i = 1; i < inputVectors.Length; i++)
            {
                // +1 because of the dependent
                var channel = input.Independents[i - 1];
                var independentSeries = channel.Series;
                if (input.CalculateDiffOnChannel(channel.Id))
                {
                    inputVectors[i] = seriesIntersection.GetVector(independentSeries.Observations.Difference());
                    inputLevels[i] = seriesIntersection.GetVector(independentSeries.Observations);
                }
                else
                {
                    // Without differencing, both arrays share one Vector instance. This works
                    // because later steps only read from it, through PrepareWindowVectors.
                    inputLevels[i] = inputVectors[i] = seriesIntersection.GetVector(independentSeries.Observations);
                }
            }

            return (inputVectors, inputLevels);
        }

        /// <summary>
        /// Fits one window. vectors[0] is y and the rest are the regressors. The normal matrix and
        /// right-hand side are built, with or without an intercept column, the system is solved for
        /// the betas, and the inverse is kept for standard errors. Fitted values use the level
        /// vectors, and the residual is y minus that estimate. Cancellation is checked between the
        /// costly steps.
        /// </summary>
        private static RollingRegressionResult CalculateRegression(Vector[] vectors, Vector[] levels, RegressionInputData input, ICalculationCoordinator coordinator, int degreesOfFreedom)
        {
            var vectorY = vectors[0];
            var model = input.Model;

            if (coordinator.CancellationPending)
            {
                return RollingRegressionResult.Cancelled;
            }

            var noIntercept = model.NoIntercept;

            if (coordinator.CancellationPending)
            {
                return RollingRegressionResult.Cancelled;
            }

            // Calculate the regression matrix
            var matrix = noIntercept ? RegressionCalculations.CalculateRegressionMatrixNoIntercept(vectors) : RegressionCalculations.CalculateRegressionMatrix(vectors);

            if (coordinator.CancellationPending)
            {
                return RollingRegressionResult.Cancelled;
            }

            // Calculate B vector, result of complete regression
            var vectorB = noIntercept ? RegressionCalculations.CalculateRegressionBNoIntercept(vectors) : RegressionCalculations.CalculateRegressionB(vectors);

            if (coordinator.CancellationPending)
            {
                return RollingRegressionResult.Cancelled;
            }

            // most calculations are done, next step is to calculate error values and others statistical entities.
            // first copy the matrix, it is needed for the invert substitution
            var invertedMatrix = new Matrix(matrix);

            // Solve the equation to get the betas
            // This also gives use the inverted matrix
            var betas = Matrix.SolveEquation(matrix, vectorB);
            invertedMatrix.InvertSubstitution(matrix);

            if (coordinator.CancellationPending)
            {
                return RollingRegressionResult.Cancelled;
            }

            // Estimate y using each data point
            var estimate = noIntercept ? RegressionCalculations.CalculateEstimatedNoIntercept(levels, betas) : RegressionCalculations.CalculateEstimated(levels, betas);
            var residual = vectorY - estimate;

            // k counts the regressors without the dependent. For example, a dependent plus three
            // independents gives four vectors and k = 3.
            var k = vectors.Length - 1;

            double lastEstimate = estimate[estimate.Count - 1];
            double lastResidual = residual[residual.Count - 1];

            // The sample size passed here is the window length, and the last flag tells the
            // container whether an intercept is part of the fit.
            var calculation = new RegressionCalculationContainer(residual, vectorY, estimate, degreesOfFreedom, k, vectorY.Count, !noIntercept);

            var result = new RollingRegressionResult(calculation, betas, lastEstimate, lastResidual);

            // Standard errors are computed only when p-values or t-values are wanted, because only
            // those outputs use them.
            if (model.IncludePValues || model.IncludeTValues)
            {
                // table three - t-test, standard error, and p-values can be calculated
                var vectorE = RegressionCalculations.CalculateStandardErrors(invertedMatrix, calculation.StandardError);

                result.CalculatePValuesAndTValues(vectorE, degreesOfFreedom);
            }

            return result;
        }

        /// <summary>
        /// Holds one window's statistics, betas and last-point values. The cancelled form has null
        /// Betas and zero values, and the Cancelled property builds a new instance on each access.
        /// </summary>
        private sealed class RollingRegressionResult
        {
            public RollingRegressionResult(RegressionCalculationContainer calculation, Vector betas, double lastEstimate, double lastResidual)
            {
                R2 = calculation.R2;
                DurbinWatson = calculation.DurbinWatson;
                Schwarz = calculation.Schwarz;
                Betas = betas;
                Estimate = lastEstimate;
                Residual = lastResidual;
            }

            private RollingRegressionResult(bool wasCancelled)
            {
                WasCancelled = wasCancelled;
                R2 = 0;
                DurbinWatson = 0;
                Schwarz = 0;
                Betas = null;
                Estimate = 0;
                Residual = 0;
            }

            /// <summary>
            /// Each t-value is the beta divided by its standard error. The p-value is the right
            /// tail of an F(1, df) distribution at t squared, which equals the two-sided Student t
            /// p-value. For example, a beta of 0.5 with a standard error of 0.25 gives t = 2 and an
            /// F argument of 4.
            /// </summary>
            public void CalculatePValuesAndTValues(Vector standardErrors, int degreesOfFreedom)
            {
                if (WasCancelled)
                {
                    throw new InvalidOperationException("Calculation was cancelled");
                }
                var returnValues = new double[Betas.Count];
                var returnValuesTValues = new double[Betas.Count];
                for (int i = 0; i < Betas.Count; i++)
                {
                    var value = Betas[i] / standardErrors[i];
                    returnValuesTValues[i] = value;
                    returnValues[i] = Distributions.FDistributionRight(1, degreesOfFreedom, value * value);
                }

                PValues = new Vector(returnValues);
                TValues = new Vector(returnValuesTValues);
            }

            public double Estimate { get; }

            public double Residual { get; }

            public Vector Betas { get; }

            public Vector PValues { get; private set; }

            public Vector TValues { get; private set; }

            public double R2 { get; }

            public double DurbinWatson { get; }

            public double Schwarz { get; }

            public bool WasCancelled { get; }

            public static RollingRegressionResult Cancelled => new RollingRegressionResult(true);
        }

        /// <summary>
        /// One shared options object caps both the parallel model loop and the nested window loop
        /// at the processor count.
        /// </summary>
        private static readonly ParallelOptions ProcessorCountParallelism = new ParallelOptions {MaxDegreeOfParallelism = Environment.ProcessorCount };

        /// <summary>
        /// GetInputDataForAllModels builds the input data of each model, widening one required
        /// calendar range through the ref parameter across all models. It derives the common output
        /// calendar from that range and then validates every model. If no model is valid, the
        /// calendar returned is null.
        /// </summary>
        private static (List<RegressionInputData> inputData, SeriesCalendar commonCalendar) GetInputDataForAllModels(
            IEnumerable<InternalChannelSettings> internalChannels,
            RegressionAnalysisState state,
            RollingRegressionProperties commonProperties)
        {
            var inputDataForAllModels = new List<RegressionInputData>();

            // Intersect the data for each model to get a common calendar for the result
            var range = new RequiredRegressionCalendarRange();

            // Use the min start and the max end to generate the output calendar
            foreach (var model in commonProperties.Models.RegressionModels)
            {
                var inputData = RegressionAnalysis.GetInputDataForModel(
                    internalChannels,
                    state,
                    model,
                    commonProperties.OutputDependentSeries,
                    commonProperties.OutputIndependentSeries,
                    commonProperties.Models.RegressionModels.Count > 1,
                    ref range);

                // The calculation range is checked for each model before its data is added to the
                // list.
                inputData.ValidateCalculationRange();

                inputDataForAllModels.Add(inputData);
            }

            // used for the forecast
            var commonCalendar = RegressionCalendarHelper.GetRegressionCalendar(inputDataForAllModels, commonProperties.OutputDependentSeries, range.StartIndex, range.EndIndex);

            var hasValidInputData = false;
            foreach (var inputData in inputDataForAllModels)
            {
                RegressionAnalysis.CreateForecastSeries(commonCalendar, inputData);

                // Validate each model
                inputData.Validate(false);
                // The flag turns true as soon as any one model is valid and never goes back to
                // false.
                if (inputData.IsValid)
                {
                    hasValidInputData = inputData.IsValid;
                }
            }

            if (!hasValidInputData)
            {
                commonCalendar = null;
                // The models are not valid, and we should not have any common calendar for the results
            }

            return (inputDataForAllModels, commonCalendar);
        }
    }
}
