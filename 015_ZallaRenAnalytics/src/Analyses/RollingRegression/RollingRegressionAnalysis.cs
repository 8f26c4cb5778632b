using System; 
using ZallaRen.AnalyticsProperties; 
using ZallaRen.AnalyticsProperties.Analyses.Regression; 
using ZallaRen.AnalyticsProperties.Analyses.RollingRegression; 
using ZallaRen.Analytics.Analyses.Regression; 
using ZallaRen.Common; 
using ZallaRen.Common.Entities; 
using ZallaRen.Common.Extensions; 
using ZallaRen.UsageStatistics; 
using ZallaRen.DataSeries; 
using ZallaRen.Numerical; 
using System.Collections.Generic; 
using System.Linq; 
using System.Threading.Tasks;
using TaskExtensions = ZallaRen.Common.Extensions.TaskExtensions;

namespace ZallaRen.Analytics.Analyses.RollingRegression 
{
    /// <summary>
    /// A rolling regression alayzes the correlation between two series. 
    /// </summary>
    public sealed class RollingRegressionAnalysis : IAnalysis 
    {
        /// <summary>
        /// Defines the used convertor
        /// </summary>
        private readonly IConverter m_converter;

        /// <summary>
        /// Defines the record factory 
        /// </summary>
        private readonly IRecordFactory m_recordFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="RollingRegressionAnalysis"/> class.
        /// </summary>
        /// <param name="converter">The converter</param>
        /// <param name="usageCounter">The usage counter</param>
        /// <param name="recordFactory">The record factory</param>
        public RollingRegressionAnalysis(IConverter converter, IUsageCounter usageCounter, IRecordFactory recordFactory) 
        {
            m_converter = converter;
            // The counter counts constructions of the analysis, not calculations.
            usageCounter.Increment("Framework.Analysis.RollingRegression");
            m_recordFactory = recordFactory;
        }

        #region IAnalysis Members
        /// <summary>
        /// Gets properties describing the analysis.
        /// </summary>
        /// <value></value>
        public IAnalysisInformation AnalysisInformation => RollingRegressionAnalysisInformation; 

        /// <summary>
        /// Returns true if the announce phase needs the data for one or more input channels (connections). 
        /// </summary>
        public bool NeedDataForAnnouncement => false; 

        /// <summary>
        /// Called by the calculation mechanisms to determine if the result is still valid or needs to be recalculated. If this method
        /// returns false the calculation will be abandonned and the result will not be updated. To decrease the calculation time, this
        /// method should return false if there is no need for a recalculation.
        /// </summary>
        /// <param name="analysisProperties">The analysis properties.</param>
        /// <param name="inputData">The input data from the analysis network.</param>
        /// <param name="result">The result of the calculation.</param>
        /// <returns>
        /// True if a new calculation is needed; otherwise false.
        /// </returns>
        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // With nothing changed, the previous result and its state stay as they are.
            var changed = RegressionAnalysis.CheckForAnyChange(analysisProperties, inputData, result);
            if (!changed) 
            {
                return TaskExtensions.CompletedTrue;
            }

            //// We need to do a new calculation. First, clear all old result data:
            result.ClearAll();

            //// Then initiate the result with a copy of all channels in the input. This means that all input channels are 
            //// copied to the output by default. This should only be used by analyses with a fixed input. If the analysis
            //// change ordering or remove/add channels, this call should not be used. 
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup); 

            //// Load the settings for this analysis 
            var properties = new RollingRegressionProperties(); 
            analysisProperties.LoadRecord(properties, m_converter);

            // The state is stored on the result because DoCalculate reads it back from there.
            var regressionState = new RegressionAnalysisState() { Properties = properties };
            result.InternalSettings = regressionState;

            //// If we have no models, we need to create one. Adding a model should make it visible in the property UI. 
            var modelDefinitions = properties.Models.RegressionModels;
            if (!modelDefinitions.Any()) 
            {
                // A stored model must always exist. NeedsSaveAll marks the added default so that
                // it gets saved.
                modelDefinitions.Add(new RegressionModelDefinition() { ModelName = "Model 1", NeedsSaveAll = true }.WithRollingProperties());
            }

            //// Any list we have in the input need special treatment. Any ordinal list needs to be passed through. Any other 
            //// list need to be stored in the internal settings so that we can treat it easily in the calculation for the date matching. 
            AnalysisHelper.StoreListsAsInternalSettings<RegressionSeriesDefinition>(m_converter, inputData, analysisProperties, result, c => !c.IsOrdinal);
            RegressionAnalysis.SetupListData(m_recordFactory, inputData, modelDefinitions);

            //// Now it is time to streamline the result by passing through all channels that we do not need for the calculation, 
            //// or rename a channel as the output. We start with finding all input channels to the regression. 
            var calculationIdByInputId = modelDefinitions
                .SelectMany(m => m.SeriesDefinitions.Definitions.Where(d => d.IncludeInRegressionCalculation))
                .ToHashSet(d => d.ChannelId); 

            var convertedMeta = new Dictionary<string, MetaAttributeCollection>();
            var convertedDescription = new Dictionary<string, string>();
            var channelMeta = new Dictionary<string, MetaAttributeCollection>();

            foreach (var inputChannel in inputData.TimeSeries.ChannelCalculationResults)
            {
                var channelProperties = analysisProperties.GetOrCreateChannelProperties(inputChannel.Id);

                //// Store the internal settings. This is done once for all channels so we can rely on them being there later
                //// in the regression calculation for all channels. 
                result.StoreInternalChannelSettings(new InternalChannelSettings(channelProperties, inputChannel));

                //// Check if we have a dependent series. If we do we need to store information in the state, because we want 
                //// to output some information differently for them. Specifically, we need to store up the list of models that
                //// needs the series. 
                var models = RegressionAnalysis.GetDependentModels(inputChannel.Id, modelDefinitions); 
                if (models.Count > 0) 
                {
                    foreach (var model in models) 
                    {
                        // The dictionaries are keyed by what GetDependentModels returns and are
                        // read back by each model's OutputChannelId, so both must use the same
                        // key. When several channels map to one key, the last channel processed
                        // wins.
                        convertedMeta[model] = inputChannel.MetaAttributes; 
                        convertedDescription[model] = inputChannel.Description; 
                    }

                    //// We need to copy this channel to the output, so that the regression results can be shown next to the 
                    //// input data.
                    if (properties.OutputDependentSeries && !regressionState.PassThroughChannels.ContainsKey(inputChannel.Id)) 
                    {
                        var copy = new ChannelCalculationResult(inputChannel);
                        result.TimeSeries.StoreChannelCalculationResult(copy); 
                        regressionState.PassThroughChannels.Add(copy.Id, copy);
                    }
                }

                //// Determine if we need to pass through the channel. We need a special case for input channels and the AllIsIncluded
                //// option. If we have AllIsIncluded enabled and the channel is not an input for a regression, we only pass it through to 
                //// the output if we have not already passed through an input channel. This ensures we only output one
                //// list of dependent and independent series.
                var isInputChannel = calculationIdByInputId.Contains(inputChannel.Id);

                if (properties.OutputIndependentSeries) 
                {
                    if (isInputChannel && !regressionState.PassThroughChannels.ContainsKey(inputChannel.Id)) 
                    {
                        var copy = new ChannelCalculationResult(inputChannel);
                        result.TimeSeries.StoreChannelCalculationResult(copy);
                        regressionState.PassThroughChannels.Add(copy.Id, copy);
                    }
                }

                //// Lastly we need to see if we contain at least one input channel. In this case we add it to the internal settings for the analysis
                //// that holds the input channels to the regression. 
                if (calculationIdByInputId.Contains(inputChannel.Id))
                {
                    // Dictionary.Add throws on a duplicate key, so each input channel id must
                    // appear only once in the input.
                    regressionState.ActualInputChannelSettings.Add(new InternalChannelSettings(channelProperties, inputChannel).Id,
                        new InternalChannelSettings(channelProperties, inputChannel));
                    channelMeta.Add(inputChannel.Id, inputChannel.MetaAttributes);
                    if (inputChannel.MetaAttributes != null && inputChannel.MetaAttributes.TryGetFirstValue("Frequency",
                        out string inputFrequency))
                    {
                        // Every input channel carrying a Frequency attribute overwrites the
                        // setting, so the last one read wins.
                        properties.Frequency = WellKnownAttributeNames.ParseFrequency(inputFrequency);
                    }
                }
                else if (!regressionState.PassThroughChannels.ContainsKey(inputChannel.Id))
                {
                    //// This channel will be output without change to features. No need to do anything in the
                    //// calculation, so we just transfer it to the output. 
                    var copy = new ChannelCalculationResult(inputChannel);
                    // Once a passed-through channel without an error has been seen, this stays
                    // true.
                    if (!regressionState.CoverFullInputCalendar)
                    {
                        regressionState.CoverFullInputCalendar = string.IsNullOrEmpty(inputChannel.ErrorMessage);
                    }
                    result.TimeSeries.StoreChannelCalculationResult(copy);
                    regressionState.PassThroughChannels.Add(copy.Id, copy);
                }
            }

            // This runs after the loop so that every pass-through channel is known.
            inputData.CopyPassThroughLists(result, regressionState.PassThroughChannels.Values); 

            // With no regression inputs, no model output channels are created. DoCalculate then
            // has no output settings to fill.
            if (regressionState.ActualInputChannelSettings.Count == 0) 
            {
                //// If the user has removed all series, there is no more restructuring to do.
                return TaskExtensions.CompletedTrue;
            }

            // Example: with two or more models, "r2" becomes "r2, Model 1".
            var showModelNames = modelDefinitions.Count > 1;

            //// Now we need to traverse input channels for each model and create output channels for all the channels we need. 
            foreach (var definition in modelDefinitions) 
            {
                var hasIndependent = definition.SeriesDefinitions.Definitions.Any(a => a.IncludeInRegressionCalculation);
                if (!hasIndependent) 
                {
                    continue;
                }

                // Such a model gets only an error channel and no output settings, so DoCalculate
                // skips it.
                var independentHasMoreThanOneDependentSeries = definition.SeriesDefinitions.Definitions.Count(a => a.IsDependentSeries) > 1;  
                if (independentHasMoreThanOneDependentSeries)
                {
                    //// This is a special case. We allow it but avoid doing the actual calculations because it will introduce unnecessary
                    //// complexity otherwise.
                    if (!definition.EstimationChannelId.IsNullOrEmpty()) 
                    {
                        var errorResult = new ChannelCalculationResult(definition.EstimationChannelId, "More than one depending series selected", "More than one depending series selected", false); 
                        result.TimeSeries.StoreChannelCalculationResult(errorResult);
                    }
                    continue; 
                }

                var outputChannelId = definition.OutputChannelId;
                var modelSuffix = string.Empty;
                if (showModelNames) 
                {
                    modelSuffix = ", " + definition.ModelName;
                }

                //// There is a little optimization to do here. We create "meta" for all output channels based on the input
                //// channel.
                convertedMeta.TryGetValue(outputChannelId, out var meta);
                convertedDescription.TryGetValue(outputChannelId, out var descriptionPrefix);

                var channelState = new RegressionAnalysisOutputChannelState();

                if (definition.IncludeR2 && !definition.R2ChannelId.IsNullOrEmpty())
                {
                    var metaText = "r2" + modelSuffix;
                    var newMeta = RegressionAnalysis.CreateChannelMetaAttributes(metaText, meta);
                    channelState.R2 = new ChannelCalculationResult(definition.R2ChannelId, definition.R2ChannelId, descriptionPrefix.JoinNotEmptyWithComma(metaText), newMeta, false); 
                    result.TimeSeries.StoreChannelCalculationResult(channelState.R2);
                }

                if (definition.IncludeDurbinWatson && !definition.DurbinWatsonChannelId.IsNullOrEmpty())
                {
                    var metaText = "durbin-watson" + modelSuffix;
                    var newMeta = RegressionAnalysis.CreateChannelMetaAttributes(metaText, meta); 
                    channelState.DurbinWatson = new ChannelCalculationResult(definition.DurbinWatsonChannelId, definition.DurbinWatsonChannelId,
                        descriptionPrefix.JoinNotEmptyWithComma(metaText), newMeta, false); 
                    result.TimeSeries.StoreChannelCalculationResult(channelState.DurbinWatson);
                }
                
                if (definition.IncludeSchwarz && !definition.SchwarzChannelId.IsNullOrEmpty())
                {
                    var metaText = "schwarz" + modelSuffix;
                    var newMeta = RegressionAnalysis.CreateChannelMetaAttributes(metaText, meta);
                    channelState.Schwarz = new ChannelCalculationResult(definition.SchwarzChannelId, 
                        definition.SchwarzChannelId, descriptionPrefix.JoinNotEmptyWithComma(metaText), newMeta, false);
                    result.TimeSeries.StoreChannelCalculationResult(channelState.Schwarz);
                }

                if (!definition.EstimationChannelId.IsNullOrEmpty())
                {
                    var metaText = "predicted" + modelSuffix; 
                    var newMeta = RegressionAnalysis.CreateChannelMetaAttributes(metaText, meta);
                    channelState.RegressionChannelResult = new ChannelCalculationResult(definition.EstimationChannelId, definition.EstimationChannelId,
                        descriptionPrefix.JoinNotEmptyWithComma(metaText), newMeta, false); 
                    result.TimeSeries.StoreChannelCalculationResult(channelState.RegressionChannelResult);
                }

                if (definition.OutputResidualsSeries && !definition.ResidualsChannelId.IsNullOrEmpty())
                {
                    var metaText = "residuals" + modelSuffix; 
                    var newMeta = RegressionAnalysis.CreateChannelMetaAttributes(metaText, meta);
                    channelState.ResidualsChannelResult = new ChannelCalculationResult(definition.ResidualsChannelId, definition.ResidualsChannelId,
                        descriptionPrefix.JoinNotEmptyWithComma(metaText), newMeta, false);
                    result.TimeSeries.StoreChannelCalculationResult(channelState.ResidualsChannelResult);
                }

                if (definition.IncludeCoefficients || definition.IncludePValues || definition.IncludeTValues) 
                {
                    AddCoefficientOutputChannels(definition, channelMeta, modelSuffix, channelState, result);
                }

                // Add throws when two models share an OutputChannelId.
                regressionState.OutputSettings.Add(outputChannelId, channelState);
            }

            return TaskExtensions.CompletedTrue; 
        }

        /// <summary>
        /// Orders the series definitions by input channel. This makes sure the output channels are placed in the same order
        /// as for the input channels. If we expand the functionality of rolling regression, we may need to traverse the
        /// dependencies in some other way to generate a list of output channels.
        /// </summary>
        private static List<RegressionSeriesDefinition> OrderSeriesDefinitionsByInputChannel(
            RegressionModelDefinition model,
            IEnumerable<InternalChannelSettings> inputChannels)
        {
            var defList = model.SeriesDefinitions.Definitions;
            var definitions = new List<RegressionSeriesDefinition>(defList.Count);
            foreach (var channel in inputChannels)
            {
                var item = defList.FirstOrDefault(a => a.ChannelId == channel.Id);
                if (item != null)
                {
                    definitions.Add(item);
                }
            }
            return definitions;
        }

        /// <summary>
        /// Adds the output channels for the various outputs that relate to the various input channels.
        /// </summary>
        /// <param name="model">Input information captured by the users in the GUI.</param>
        /// <param name="inputChannelMeta">The meta data for the output channel names.</param>
        /// <param name="modelSuffix">The suffix to add for coefficients in result.</param>
        /// <param name="channelState">The output channel state.</param>
        /// <param name="result">Result of the calculation.</param>
        private static void AddCoefficientOutputChannels(RegressionModelDefinition model, Dictionary<string, MetaAttributeCollection> inputChannelMeta,
            string modelSuffix, RegressionAnalysisOutputChannelState channelState, CalculationResult result)
        {
            // Only definitions that match an input channel are kept. They follow the input channel
            // order, which fixes the order in which output channels are registered.
            var definitions = OrderSeriesDefinitionsByInputChannel(model, result.InternalChannelSettings);

            for (var i = 0; i < definitions.Count; i++)
            {
                var series = definitions[i];
                if (series.IncludeInRegressionCalculation && inputChannelMeta.TryGetValue(series.ChannelId, out var meta))
                {
                    // The coefficient belonging to the dependent series is labelled as the
                    // intercept.
                    var coefficientBaseName = series.IsDependentSeries ? "intercept" : "coefficient";
                    var newMeta = RegressionAnalysis.CreateChannelMetaAttributes(coefficientBaseName + modelSuffix, meta);

                    // Lagged series get one channel set per lag. Unlagged series get a single set.
                    var lagRange = GetLagRange(series);
                    if (lagRange.HasLags)
                    {
                        //// If the series is dependendent, we need to generate output for it too. This output is special and 
                        //// added without an input channel and it uses form the meta data generated for the dependent series
                        //// instead. 
                        if (series.IsDependentSeries && !model.NoIntercept)
                        {
                            // Channel ids are the model channel id followed by the series channel
                            // id. p- and t-values append "p" or "t" to the base id. Example: model
                            // "M" and series "S" give "MS", "MSp" and "MSt".
                            var channelBaseId = model.ChannelId + series.ChannelId;

                            if (model.IncludeCoefficients)
                            {
                                var coefficient = new ChannelCalculationResult(channelBaseId, channelBaseId, 
                                    series.Description.JoinNotEmptyWithComma(coefficientBaseName + modelSuffix), newMeta, false);

                                channelState.AddModelOutputSeries(model.ChannelId, coefficient, true,
                                    RollingRegressionOutputChannelType.Coefficient);
                                result.TimeSeries.StoreChannelCalculationResult(coefficient);
                            }

                            if (model.IncludePValues)
                            {
                                var pValueName = "p-values";
                                if (series.IsDependentSeries)
                                {
                                    pValueName = "intercept, " + pValueName;
                                }
                                var pValueMeta = RegressionAnalysis.CreateChannelMetaAttributes(pValueName, meta);
                                var pValue = new ChannelCalculationResult(channelBaseId + "p", channelBaseId,
                                    series.Description.JoinNotEmptyWithComma(pValueName), pValueMeta, false);

                                channelState.AddModelOutputSeries(model.ChannelId, pValue, true,
                                    RollingRegressionOutputChannelType.PValue);
                                result.TimeSeries.StoreChannelCalculationResult(pValue);
                            }

                            if (model.IncludeTValues)
                            {
                                var tValueName = "t-values";
                                if (series.IsDependentSeries)
                                {
                                    tValueName = "intercept, " + tValueName;
                                }
                                var tValueMeta = RegressionAnalysis.CreateChannelMetaAttributes(tValueName, meta);
                                var tValue = new ChannelCalculationResult(channelBaseId + "t", channelBaseId,
                                    series.Description.JoinNotEmptyWithComma(tValueName), tValueMeta, false);

                                channelState.AddModelOutputSeries(model.ChannelId, tValue, true,
                                    RollingRegressionOutputChannelType.TValue);
                                result.TimeSeries.StoreChannelCalculationResult(tValue);
                            }
                        }

                        foreach (var lag in lagRange.Lags)
                        {
                            //// We need to determine if this is an input with a 0 lag, as we need to treat it slightly 
                            //// differently. It does not have an output column, so it shares the same output column as the
                            //// intercept, which have been handled above.
                            if (series.IsDependentSeries && lag == 0)
                            {
                                continue;
                            }

                            var metaText = "coefficient lag " + lag + modelSuffix;
                            // Lag ids add "lag" and the lag number to the base. Example: lag 2
                            // gives "MSlag2", "MSlag2p" and "MSlag2t".
                            var channelBaseId = model.ChannelId + series.ChannelId + "lag" + lag;

                            if (model.IncludeCoefficients)
                            {
                                var lagMeta = RegressionAnalysis.CreateChannelMetaAttributes(metaText, meta);
                                var lagCoefficient = new ChannelCalculationResult(channelBaseId, channelBaseId, metaText, lagMeta, false);

                                channelState.AddModelOutputSeries(model.ChannelId, lagCoefficient, false,
                                    RollingRegressionOutputChannelType.Coefficient);
                                result.TimeSeries.StoreChannelCalculationResult(lagCoefficient);
                            }

                            if (model.IncludePValues)
                            {
                                var pValueName = "p-values " + lag + modelSuffix;
                                var pValueMeta = RegressionAnalysis.CreateChannelMetaAttributes(pValueName, meta);
                                var pValue = new ChannelCalculationResult(channelBaseId + "p", channelBaseId,
                                    series.Description.JoinNotEmptyWithComma(pValueName), pValueMeta, false);

                                channelState.AddModelOutputSeries(model.ChannelId, pValue, series.IsDependentSeries,
                                    RollingRegressionOutputChannelType.PValue);
                                result.TimeSeries.StoreChannelCalculationResult(pValue);
                            }

                            if (model.IncludeTValues)
                            {
                                var tValueName = "t-values " + lag + modelSuffix;
                                var tValueMeta = RegressionAnalysis.CreateChannelMetaAttributes(tValueName, meta);
                                var tValue = new ChannelCalculationResult(channelBaseId + "t", channelBaseId,
                                    series.Description.JoinNotEmptyWithComma(tValueName), tValueMeta, false);

                                channelState.AddModelOutputSeries(model.ChannelId, tValue, series.IsDependentSeries,
                                    RollingRegressionOutputChannelType.TValue);
                                result.TimeSeries.StoreChannelCalculationResult(tValue);
                            }
                        }
                    }
                    else
                    {
                        // Independent series always get channels. A dependent series gets them
                        // only as the intercept, so with no intercept it has nothing to show here.
                        if (!series.IsDependentSeries || !model.NoIntercept)
                        {
                            var channelBaseId = model.ChannelId + series.ChannelId;

                            //// We need to determine if this is an input with a 0 lag, as we need to treat it slightly 
                            //// differently. It does not have an output column, so it shares the same output column as the
                            //// intercept, which have been handled above. The only exception is if there is no intercept, as
                            //// then we do have a 0 lag output that we need to show. 
                            if (model.IncludeCoefficients)
                            {
                                var coefficient = new ChannelCalculationResult(channelBaseId, channelBaseId,
                                    series.Description.JoinNotEmptyWithComma(coefficientBaseName + modelSuffix), newMeta, false);

                                channelState.AddModelOutputSeries(model.ChannelId, coefficient, series.IsDependentSeries,
                                    RollingRegressionOutputChannelType.Coefficient);
                                result.TimeSeries.StoreChannelCalculationResult(coefficient);
                            }

                            if (model.IncludePValues)
                            {
                                var pValueName = "p-values";
                                if (series.IsDependentSeries) 
                                {
                                    pValueName = "intercept, " + pValueName;
                                }
                                var pValueMeta = RegressionAnalysis.CreateChannelMetaAttributes(pValueName, meta);
                                var pValue = new ChannelCalculationResult(channelBaseId + "p", channelBaseId,
                                    series.Description.JoinNotEmptyWithComma(pValueName), pValueMeta, false);

                                channelState.AddModelOutputSeries(model.ChannelId, pValue, series.IsDependentSeries,
                                    RollingRegressionOutputChannelType.PValue);
                                result.TimeSeries.StoreChannelCalculationResult(pValue);
                            }

                            if (model.IncludeTValues)
                            {
                                var tValueName = "t-values";
                                if (series.IsDependentSeries)
                                {
                                    tValueName = "intercept, " + tValueName;
                                }
                                var tValueMeta = RegressionAnalysis.CreateChannelMetaAttributes(tValueName, meta);
                                var tValue = new ChannelCalculationResult(channelBaseId + "t", channelBaseId,
                                    series.Description.JoinNotEmptyWithComma(tValueName), tValueMeta, false);

                                channelState.AddModelOutputSeries(model.ChannelId, tValue, series.IsDependentSeries,
                                    RollingRegressionOutputChannelType.TValue);
                                result.TimeSeries.StoreChannelCalculationResult(tValue);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the lag range.
        /// </summary>
        /// <param name="definition">The definition.</param>
        private static RegressionLagRange GetLagRange(RegressionSeriesDefinition definition)
        {
            var range = new RegressionLagRange();
            // Dependent series read their lags from a separate specification field.
            var specification = definition.IsDependentSeries ? definition.DependentLagRangeSpecification : definition.LagRangeSpecification; 
            range.UpdateFromSpecificationText(specification);
            return range;
        }
        #endregion

        #region IAnalysis Members
        /// <summary>
        /// Performs the calculation of the values prepared in the DoAnnounce phase.
        /// </summary>
        /// <param name="coordinator">The calculation coordinator.</param>
        /// <param name="taskId">The task id.</param>
        /// <param name="analysisProperties">The analysis properties.</param>
        /// <param name="inputData">The input data.</param>
        /// <param name="result">The result of the calculation.</param>
        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            var setting = result.InternalSettings;
            // The state is written only by DoAnnounce. Calling this without an announce that
            // rebuilt the result is a usage error.
            if (!(setting is RegressionAnalysisState stateSetting))
            {
                throw new ArgumentException("Error in Rolling Regression analysis. State was not set during announce.");
            }

            // DoAnnounce leaves the result untouched when it finds no change. In that case the
            // state of the earlier run is still here and this skips the work.
            if (stateSetting.DoNotRecalculate)
            {
                return TaskExtensions.CompletedTrue;
            }

            var commonProperties = (RollingRegressionProperties)stateSetting.Properties;

            //// In case we allow the user to see errors, we need to update titles AND errors. 
            RegressionAnalysis.UpdateTitlesAndErrors(inputData, commonProperties.Models.RegressionModels);

            //// Prepare the input data. This will generate look through all regression models and input channels to find out which input channels need
            //// to be created for the outputs in the output settings dictionary. 
            var (inputList, calendar) = GetInputDataForAllModels(result.InternalChannelSettings, stateSetting, commonProperties);

            //// Prepare the channels that are ignored because they are not a selected dependent or independent channels. These
            //// chanels are handled here to make them more equal in length as the other channels. 
            RegressionAnalysis.SetSeriesOrErrorValuesOnNonIncludedChannels(calendar, stateSetting, inputData);

            // Models run in parallel, and each model runs its windows in a nested Parallel.For.
            // Both loops are capped at the processor count.
            var groupResult = Parallel.ForEach(inputList, ProcessorCountParallelism, (input, loopState) =>
            {
                // Returning false means cancellation only. Errors are written to the model's
                // channels and return true, so the other models keep running.
                if (!CalculateOneModel(coordinator, input, stateSetting, commonProperties))
                {
                    loopState.Stop();
                }
            });

            // IsCompleted is false only when some model called Stop.
            var calculationResult = groupResult.IsCompleted ? TaskExtensions.CompletedTrue : TaskExtensions.CompletedFalse;

            // This is set after the loop only when all models completed. A later DoCalculate on
            // this state then returns at once until DoAnnounce stores a new state.
            stateSetting.DoNotRecalculate = groupResult.IsCompleted;
            return calculationResult;
        }

        /// <summary>
        /// Calculates one model. 
        /// </summary>
        /// <param name="coordinator">The calculation coordinator.</param>
        /// <param name="input">The calculation input.</param>
        /// <param name="stateSetting">The state of the entire regression analysis.</param>
        /// <param name="commonProperties">The rolling regression properties</param>
        private static bool CalculateOneModel(ICalculationCoordinator coordinator, RegressionInputData input, RegressionAnalysisState stateSetting, RollingRegressionProperties commonProperties)
        {
            var model = input.Model;

            // Models skipped during announce have no output settings. Returning true lets the
            // remaining models continue.
            if (!stateSetting.OutputSettings.TryGetValue(model.ChannelId, out var state))
            {
                return true;
            }

            if (!input.IsValid)
            {
                RegressionAnalysis.SetError(state, input.ErrorText, model);
                return true;
            }

            var dependent = input.Dependent.Series;
            if (dependent == null)
            {
                return true;
            }

            var calendar = dependent.Calendar;

            //// The type of window length must be converted to the "length" of the window, according to the window unit:
            var window = ObservationLengthEvaluator.GetObservationLength(calendar, commonProperties.Length, commonProperties.WindowUnit);
            // The window length comes from the calendar and the chosen unit, so a small length can
            // round down to zero observations.
            if (window < 1)
            {
                RegressionAnalysis.SetError(state, "Window is too small, it must be larger than 1", model);
                return true;
            }

            // Cancellation is checked between the costly steps. Returning false stops the model
            // loop.
            if (coordinator.CancellationPending)
            {
                return false;
            }

            SeriesIntersection seriesIntersection;
            try
            {
                // Create a series intersection.
                var observationValueCollections = new List<ObservationValueCollection>
                {
                    input.CalculateDiffOnChannel(input.Dependent.Id) ? dependent.Observations.Difference() : dependent.Observations
                };

                foreach (var independent in input.Independents)
                {
                    var series = independent.Series;
                    if (series != null)
                    {
                        if (input.CalculateDiffOnChannel(independent.Id))
                        {
                            observationValueCollections.Add(series.Observations.Difference());
                        }
                        else
                        {
                            observationValueCollections.Add(series.Observations);
                        }
                    }
                }

                seriesIntersection = new SeriesIntersection(observationValueCollections, dependent.Calendar,
                    commonProperties.CalculationRangeStart, commonProperties.CalculationRangeEnd, true);
            }
            catch (InvalidOperationException ex)
            {
                RegressionAnalysis.SetError(state, ex.Message, model);
                return true;
            }

            if (coordinator.CancellationPending)
            {
                return false;
            }

            // Prepare the input vectors.
            var (inputVectors, inputLevels) = GetInputVectors(seriesIntersection, input, model, state);
            // GetInputVectors has already written the error when it returns nulls.
            if (inputVectors == null || inputLevels == null)
            {
                return true;
            }

            // inputVectors holds the dependent at index 0 plus one vector per independent, so with
            // an intercept this gives window minus parameters. Example: window 20 and two
            // independents give 20 - 3 = 17. Without an intercept one parameter fewer is
            // estimated, so the count is 18.
            var degreesOfFreedom = window - inputVectors.Length;
            if (model.NoIntercept) 
            {
                degreesOfFreedom += 1;
            }
            if (degreesOfFreedom <= 0)
            {
                RegressionAnalysis.SetError(state, "Degrees of freedom is too low", model);
                return true;
            }

            if (coordinator.CancellationPending)
            {
                return false;
            }

            // Calculate all calculations that are defined
            var fullSize = inputVectors[0].Count;
            // This is one regression per window position. Example: 100 intersected points and a
            // window of 20 give 81 windows. Window i covers points i to i + 19, and its result is
            // stored at slot i.
            var size = fullSize - window + 1;
            if (size <= 0)
            {
                RegressionAnalysis.SetError(state, "The window length is larger than the data range", model);
                return true;
            }

            // Each iteration writes one slot i of these arrays, so they need no lock.
            var r2Values = new double[size];
            var durbinWatsonValues = new double[size];
            var schwarzValues = new double[size];
            var estimateValues = new double[size];
            var residualValues = new double[size];
            double[][] xValues = null;
            IList<ChannelCalculationResult> outputCoefficients = null;
            // Coefficient rows are allocated only when a window produces values. A row that stays
            // null is later reported as "No coefficients generated".
            if (model.IncludeCoefficients) 
            {
                outputCoefficients = state.GetOutputSeriesForModel(model.ChannelId, RollingRegressionOutputChannelType.Coefficient);
                xValues = new double[outputCoefficients.Count][];
            }

            (double[][] pValues, IList<ChannelCalculationResult> channelResult)? pValues = null;
            if (model.IncludePValues) 
            {
                var coefficients = state.GetOutputSeriesForModel(model.ChannelId, RollingRegressionOutputChannelType.PValue);
                pValues = (new double[coefficients.Count][], coefficients);
            }

            (double[][] tValues, IList<ChannelCalculationResult> channelResult)? tValues = null;
            if (model.IncludeTValues) 
            {
                var coefficients = state.GetOutputSeriesForModel(model.ChannelId, RollingRegressionOutputChannelType.TValue);
                tValues = (new double[coefficients.Count][], coefficients);
            }

            var groupResult = Parallel.For(0, size, ProcessorCountParallelism,
                (i, loopState) =>
                {
                    // The copies start at cursor and hold window elements. Since i is less than
                    // size, cursor + window never exceeds the vector length.
                    var windowVectors = PrepareWindowVectors(i, window, inputVectors);
                    var levelVectors = PrepareWindowVectors(i, window, inputLevels);
                    RollingRegressionResult result;
                    try
                    {
                        result = CalculateRegression(windowVectors, levelVectors, input, coordinator, degreesOfFreedom);
                    }
                    catch (SingularException)
                    {
                        // A singular system makes this window NaN in every statistic instead of
                        // failing the model. The loop then continues with the other windows.
                        r2Values[i] = double.NaN;
                        durbinWatsonValues[i] = double.NaN;
                        schwarzValues[i] = double.NaN;
                        residualValues[i] = double.NaN;
                        estimateValues[i] = double.NaN;
                        if (xValues != null)
                        {
                            // Only the lazily created rows of the jagged array need the lock. Each
                            // slot i of the one-dimensional arrays is written by exactly one
                            // iteration, so those writes take no lock.
                            lock (xValues)
                            {
                                for (var j = 0; j < xValues.Length; j++)
                                {
                                    var values = xValues[j];
                                    if (values == null)
                                    {
                                        values = new double[size];
                                        xValues[j] = values;
                                    }
                                    values[i] = double.NaN;
                                }
                            }
                        }
                        return;
                    }

                    // Betas is null only on the Cancelled result. Stopping here makes IsCompleted
                    // false, and the model then returns false to the outer loop.
                    if (result.WasCancelled || result.Betas == null)
                    {
                        loopState.Stop();
                        return;
                    }

                    estimateValues[i] = result.Estimate;
                    residualValues[i] = result.Residual;

                    r2Values[i] = result.R2;
                    durbinWatsonValues[i] = result.DurbinWatson;
                    schwarzValues[i] = result.Schwarz;

                    if (xValues != null)
                    {
                        lock (xValues)
                        {
                            // The j-th beta goes to row j. Row j is written out to the j-th
                            // channel returned by GetOutputSeriesForModel, so the betas and the
                            // channels registered in DoAnnounce must line up position by position.
                            AttachVectorValues(i, size, result.Betas, xValues);
                        }
                    }

                    var pValues1 = pValues?.pValues;
                    if (model.IncludePValues && pValues1 != null && result.PValues != null)
                    {
                        lock (pValues1)
                        {
                            AttachVectorValues(i, size, result.PValues, pValues1);
                        }
                    }

                    var tValues1 = tValues?.tValues;
                    if (model.IncludeTValues && tValues1 != null && result.TValues != null)
                    {
                        lock (tValues1)
                        {
                            AttachVectorValues(i, size, result.TValues, tValues1);
                        }
                    }
                });

            if (!groupResult.IsCompleted)
            {
                return false;
            }

            if (xValues != null) 
            {
                // It might happen that all values fails, if the input is a linear combination of some independent series (As an example a series
                // where the 10 day difference series are used as input for ALL series). If this happens, we should present an error message, instead
                // of returning an empty list of results. 
                if (xValues.Length == 0) 
                {
                    RegressionAnalysis.SetError(state, "There were linear dependencies for all values", model);
                    return true;
                }
            }

            // Write the results back

            var schwarzChannel = state.Schwarz;
            if (schwarzChannel != null)
            {
                var series = seriesIntersection.GetValues(new Vector(schwarzValues.ToArray()));
                state.Schwarz.Series = new Series(schwarzChannel.Id, null, series, calendar, schwarzChannel.MetaAttributes);
            }

            var durbinWatsonChannel = state.DurbinWatson;
            if (durbinWatsonChannel != null)
            {
                var series = seriesIntersection.GetValues(new Vector(durbinWatsonValues.ToArray()));
                state.DurbinWatson.Series = new Series(durbinWatsonChannel.Id, null, series, calendar, durbinWatsonChannel.MetaAttributes);
            }

            var r2Channel = state.R2;
            if (r2Channel != null)
            {
                var series = seriesIntersection.GetValues(new Vector(r2Values.ToArray()));
                state.R2.Series = new Series(r2Channel.Id, null, series, calendar, r2Channel.MetaAttributes);
            }

            var residualsChannel = state.ResidualsChannelResult;
            if (residualsChannel != null)
            {
                var series = seriesIntersection.GetValues(new Vector(residualValues.ToArray()));
                state.ResidualsChannelResult.Series = new Series(residualsChannel.Id, null, series, calendar, residualsChannel.MetaAttributes);
            }

            var regressionChannel = state.RegressionChannelResult;
            if (regressionChannel != null)
            {
                var series = seriesIntersection.GetValues(new Vector(estimateValues.ToArray()));
                state.RegressionChannelResult.Series = new Series(regressionChannel.Id, null, series, calendar, regressionChannel.MetaAttributes);
            }

            if (xValues != null && outputCoefficients != null)
            {
                AttachCoefficientOutput(calendar, seriesIntersection, xValues, "coefficients", outputCoefficients);
            }
            // The HasValue check lets the compiler accept the access to .Value.
            if (pValues != null && pValues.Value.channelResult != null) //// Needed because compiler isn't clever enough to track null
            {
                AttachCoefficientOutput(calendar, seriesIntersection, pValues.Value.pValues, "p-values", pValues.Value.channelResult);
            }
            if (model.IncludeTValues && tValues != null && tValues.Value.channelResult != null) 
            {
                AttachCoefficientOutput(calendar, seriesIntersection, tValues.Value.tValues, "t-values", tValues.Value.channelResult);
            }
            return true;
        }

        /// <summary>
        /// Attaches ObservationValueCollection objects to a list of ChannelCalculationResult objects. 
        /// </summary>
        private static void AttachCoefficientOutput(SeriesCalendar calendar, SeriesIntersection seriesIntersection, double[][] xValues,
            string coefficientKind, IList<ChannelCalculationResult> outputCoefficients)
        {
            // Row j belongs to outputCoefficients[j]. The arrays were sized from that list.
            for (var j = 0; j < xValues.Length; j++)
            {
                var values = xValues[j];
                var channelForValue = outputCoefficients[j];

                // A null entry is skipped because there is nothing to attach the values to.
                if (channelForValue == null)
                {
                    continue;
                }

                // A null row means no window ever wrote a value for this channel.
                if (values == null)
                {
                    channelForValue.ErrorMessage = "No " + coefficientKind + " generated for " + channelForValue.Description;
                }
                else
                {
                    var channelValues = seriesIntersection.GetValues(new Vector(values.ToArray()));
                    channelForValue.Series = new Series(channelForValue.Id, null, channelValues, calendar, channelForValue.MetaAttributes);
                }
            }
        }

        /// <summary>
        /// Attaches given Vector objects to the respective array of arrays, using the given position as the index in each target array.
        /// </summary>
        private static void AttachVectorValues(int i, int size, Vector vector, double[][] matrix)
        {
            // The caller must hold the lock on matrix, because rows are created on first use and
            // two windows could otherwise both see a null row. vector.Count must not exceed
            // matrix.Length, or the indexing throws.
            for (var j = 0; j < vector.Count; j++)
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

        /// <summary>
        /// Creates a new windowed version of the indredients in a vector.
        /// </summary>
        private static Vector[] PrepareWindowVectors(int cursor, int window, Vector[] inputVectors)
        {
            var windowVectors = new Vector[inputVectors.Length];
            for (var j = 0; j < inputVectors.Length; j++)
            {
                var vector = inputVectors[j];
                var windowVector = new Vector(window);
                windowVectors[j] = windowVector;
                for (int k = 0; k < window; k++)
                {
                    windowVector[k] = vector[k + cursor];
                }
            }
            return windowVectors;
        }

        /// <summary>
        /// Gets the input vectors and prints an error if needed.
        /// </summary>
        private static (Vector[] forCalculation, Vector[] forLevels) GetInputVectors(SeriesIntersection seriesIntersection, RegressionInputData input,
            RegressionModelDefinition model, RegressionAnalysisOutputChannelState state)
        {
            // Series that share no dates give nothing to regress on.
            if (seriesIntersection.Count == 0)
            {
                RegressionAnalysis.SetError(state, "Found no values in common for the series", model);
                return (null, null);
            }

            // Index 0 is the dependent. Indices 1 to n follow the order of input.Independents, and
            // the coefficient outputs are laid out in the same order.
            var inputVectors = new Vector[input.Independents.Count + 1];
            var inputLevels = new Vector[inputVectors.Length];

            var dependent = input.Dependent.Series;
            // The dependent is differenced for the calculation only when its channel asks for it.
            // Its levels are always the undifferenced observations.
            inputVectors[0] = seriesIntersection.GetVector(input.CalculateDiffOnChannel(input.Dependent.Id) ? dependent.Observations.Difference() : dependent.Observations);
            inputLevels[0] = seriesIntersection.GetVector(dependent.Observations);

            for (var i = 1; i < inputVectors.Length; i++)
            {
                var independent = input.Independents[i - 1];
                var series = independent.Series;

                if (input.CalculateDiffOnChannel(independent.Id))
                {
                    inputVectors[i] = seriesIntersection.GetVector(series.Observations.Difference());
                    inputLevels[i] = seriesIntersection.GetVector(series.Observations);
                }
                else
                {
                    // Without differencing, the calculation vector and the level vector are the
                    // same instance.
                    inputLevels[i] = inputVectors[i] = seriesIntersection.GetVector(series.Observations);
                }
            }
            return (inputVectors, inputLevels);
        }

        /// <summary>
        /// Calculate the regression.
        /// </summary>   
        /// <param name="vectors">Input vectors for the calculation adjusted according to the difference preferences of Y and X (can be a guaranteed calculation vector i.e. odd-numbered element).</param>
        /// <param name="levels">Input vectors for the calculation (must be a guaranteed level vector i.e. even-numbered element).</param>
        /// <param name="input">Input information.</param>
        /// <param name="coordinator">A coordinator to check for changes in the calculation state.</param>
        /// <param name="degreesOfFreedom">The degrees of freedom needed.</param>        
        /// <returns>The result of the calculation</returns>
        private static RollingRegressionResult CalculateRegression(Vector[] vectors, Vector[] levels, RegressionInputData input, ICalculationCoordinator coordinator, int degreesOfFreedom)
        {
            // The first vector is the dependent within this window.
            var calculatedVectors = vectors[0]; 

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

            // Both paths build the same system, except that no intercept column is added when the
            // model has no intercept.
            var matrix = noIntercept
                ? RegressionCalculations.CalculateRegressionMatrixNoIntercept(vectors)
                : RegressionCalculations.CalculateRegressionMatrix(vectors);

            if (coordinator.CancellationPending)
            {
                return RollingRegressionResult.Cancelled;
            }

            var vector = noIntercept
                ? RegressionCalculations.CalculateRegressionBNoIntercept(vectors)
                : RegressionCalculations.CalculateRegressionB(vectors);

            if (coordinator.CancellationPending)
            {
                return RollingRegressionResult.Cancelled;
            }

            // A SingularException thrown by the solve or the inversion reaches the caller, which
            // writes NaN for this window.
            var inverse = new Matrix(matrix);

            var betas = Matrix.SolveEquation(matrix, vector);

            inverse.InvertSubstitution(matrix);

            if (coordinator.CancellationPending)
            {
                return RollingRegressionResult.Cancelled;
            }

            // Estimates are computed from the level vectors. Residuals are taken against the
            // calculation vector of the dependent, which is differenced when differencing is
            // selected for it.
            var calculatedLevelVectors = noIntercept
                ? RegressionCalculations.CalculateEstimatedNoIntercept(levels, betas)
                : RegressionCalculations.CalculateEstimated(levels, betas);
            var calculatedResiduals = calculatedVectors - calculatedLevelVectors;

            // This equals the number of independents, because index 0 holds the dependent.
            var lastIndex = vectors.Length - 1;
            // Only the estimate and residual at the window's final point are kept. That gives one
            // value per window position, aligned with slot i.
            var lastEstimate = calculatedLevelVectors[calculatedLevelVectors.Count - 1];
            var lastResidual = calculatedResiduals[calculatedResiduals.Count - 1];

            // The last argument tells the container whether an intercept column is part of the
            // fit.
            var valueCalculation = new RegressionCalculationContainer(calculatedResiduals, calculatedVectors,
                calculatedLevelVectors, degreesOfFreedom, lastIndex, calculatedVectors.Count, !noIntercept);
            var result = new RollingRegressionResult(valueCalculation, betas, lastEstimate, lastResidual);

            if (model.IncludePValues || model.IncludeTValues)
            {
                // The inverse of the regression matrix is used only for the standard errors, so it
                // is computed even when the p- and t-values are not requested.
                var standardErrors = RegressionCalculations.CalculateStandardErrors(inverse, valueCalculation.StandardError);
                result.CalculatePValuesAndTValues(standardErrors, degreesOfFreedom);
            }

            return result;
        }

        /// <summary>
        /// Gets the input data for all models.
        /// </summary>
        /// <param name="internalChannels">The internal settings, holding input series for all models.</param>
        /// <param name="state">The state of the entire regression analysis.</param>
        /// <param name="commonProperties">The user preferences collected from the GUI.</param>
        /// <returns>List of RegressionInputData objects that describes all input for the calculation and also a 
        /// SeriesCalendar object that defines the output range of the regressions.</returns>
        private static (List<RegressionInputData> dataList, SeriesCalendar calendar) GetInputDataForAllModels(IEnumerable<InternalChannelSettings> internalChannels,
            RegressionAnalysisState state, RollingRegressionProperties commonProperties)
        {
            var regressionInputData = new List<RegressionInputData>();

            // The range starts as the default value and is narrowed or widened by each model
            // through the ref parameter. The combined range then bounds the shared calendar.
            var internalRange = default(RequiredRegressionCalendarRange);

            foreach (var model in commonProperties.Models.RegressionModels)
            {
                var inputData = RegressionAnalysis.GetInputDataForModel(internalChannels, state, model,
                    commonProperties.OutputDependentSeries, commonProperties.OutputIndependentSeries, 
                    (commonProperties.Models.RegressionModels.Count > 1), ref internalRange);

                // Each model's own range is checked before the shared calendar is built from all
                // of them.
                inputData.ValidateCalculationRange();
                regressionInputData.Add(inputData);
            }

            // calculation range was specified by user on the Format tab
            var calendar = RegressionCalendarHelper.GetRegressionCalendar(regressionInputData, commonProperties.OutputDependentSeries,
                internalRange.StartIndex, internalRange.EndIndex);

            var anyValid = false;
            foreach (var inputData in regressionInputData)
            {
                // Forecast series need the final calendar, so they are created only after it is
                // known. Validation runs again afterwards.
                RegressionAnalysis.CreateForecastSeries(calendar, inputData);
                inputData.Validate(false);
                if (inputData.IsValid)
                {
                    // This is only ever set to true, so a single valid model is enough to keep the
                    // calendar.
                    anyValid = inputData.IsValid;
                }
            }

            // With no valid model there is no output calendar, and null is returned for it.
            if (!anyValid)
            {
                calendar = null;
            }

            return (regressionInputData, calendar);
        }

        /// <summary>
        /// The container object for meta data about the analysis.
        /// </summary>
        public static RollingRegressionAnalysisInformation RollingRegressionAnalysisInformation { get; } = new RollingRegressionAnalysisInformation();

        /// <summary>
        /// Parallel options limiting the degree of parallelism to the number of processors.
        /// </summary>
        private static readonly ParallelOptions ProcessorCountParallelism = new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount };

        /// <summary>
        /// The result of one rolling regression calculation.
        /// </summary>
        private sealed class RollingRegressionResult
        {
            /// <summary>
            /// Creates the result with different calculation properties.
            /// </summary>
            public RollingRegressionResult(RegressionCalculationContainer calculation, Vector betas, double lastEstimate, double lastResidual)
            {
                // Only the fit statistics are copied out, so the container is not kept alive by
                // the result.
                R2 = calculation.R2;
                DurbinWatson = calculation.DurbinWatson;
                Schwarz = calculation.Schwarz;
                Betas = betas;
                Estimate = lastEstimate;
                Residual = lastResidual;
            }

            /// <summary>
            /// Private constructor to hide in favor of Cancelled
            /// </summary>
            private RollingRegressionResult(bool wasCancelled)
            {
                // A cancelled result carries zeros and null betas. Callers tell it apart by
                // WasCancelled or the null Betas.
                WasCancelled = wasCancelled;
                R2 = 0;
                DurbinWatson = 0;
                Schwarz = 0;
                Betas = null;
                Estimate = 0;
                Residual = 0;
            }

            /// <summary>
            /// Calculates P and T values for a regression. 
            /// </summary>
            /// <param name="standardErrors">Result of the EquationCalculations.CalculateStandardErrors method.</param>
            /// <param name="degreesOfFreedom">Number of degrees of freedom.</param>
            public void CalculatePValuesAndTValues(Vector standardErrors, int degreesOfFreedom)
            {
                // A cancelled result has no betas, so this guard comes before any use of them.
                if (WasCancelled)
                {
                    throw new InvalidOperationException("Calculation was cancelled");
                }
                var pValues = new double[Betas.Count];
                var tValues = new double[Betas.Count];
                for (var i = 0; i < Betas.Count; i++)
                {
                    // This is double division, so a zero standard error gives infinity or NaN
                    // rather than an exception.
                    var tValue = Betas[i] / standardErrors[i];
                    tValues[i] = tValue;
                    // The right tail of F(1, df) at t squared equals the two-sided Student t
                    // p-value for t with df degrees of freedom. Example: t = 2 and df = 17
                    // evaluate F(1, 17) at 4.
                    pValues[i] = Distributions.FDistributionRight(1, degreesOfFreedom, tValue * tValue);
                }
                PValues = new Vector(pValues);
                TValues = new Vector(tValues);
            }

            /// <summary>
            /// Gets the estimate for the last point.
            /// </summary>
            public double Estimate { get; }

            /// <summary>
            /// Gets the residual for the last point
            /// </summary>
            public double Residual { get; }

            /// <summary>
            /// Gets the regression coefficients.
            /// </summary>
            public Vector Betas { get; }

            /// <summary>
            /// Gets the P statistics.
            /// </summary>
            public Vector PValues { get; private set; }

            /// <summary>
            /// Gets the T statistics.
            /// </summary>
            public Vector TValues { get; private set; }

            /// <summary>
            /// Gets the R squared.
            /// </summary>
            public double R2 { get; }

            /// <summary>
            /// Gets the DurbinWatson.
            /// </summary>
            public double DurbinWatson { get; }

            /// <summary>
            /// Gets the Schwarz.
            /// </summary>
            public double Schwarz { get; }

            /// <summary>
            /// Gets if the calculation was cancelled.
            /// </summary>
            public bool WasCancelled { get; }

            /// <summary>
            /// Gets a result that says we cancelled the calculation
            /// </summary>
            public static RollingRegressionResult Cancelled => new RollingRegressionResult(true);
        }
        #endregion
    }
}
