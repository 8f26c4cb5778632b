/*
 * Runs one or more linear regression models over time-series channels and turns each model into
 * prediction, residual, standard-deviation band, forecast confidence band and coefficient
 * channels, plus a text report and a covariance matrix. The work takes two calls on the same
 * result object. DoAnnounce reads the models and syncs their series definitions with the incoming
 * lists and channels. It then decides which channels are regression inputs and which are passed
 * through, and creates empty output channels inside a RegressionAnalysisState that it stores as
 * the result's internal settings. DoCalculate requires that state: it builds per-model input data
 * on a common calendar, runs the models in parallel through CalculateRegression, fills the
 * announced channels or marks them with errors, and merges the per-model report rows. The state's
 * DoNotRecalculate flag stops a repeated DoCalculate from redoing the work until a new announce
 * replaces the state.
 */
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Regression;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Numerics;
using ZallaRen.DataSeries;
using ZallaRen.Numerical;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Analyses.Regression
{
    /// <summary>
    /// Instances hold only the injected logger, converter and record factory. All per-run data
    /// lives in the CalculationResult and its RegressionAnalysisState, so the static helpers below
    /// work only on what they are given.
    /// </summary>
    public sealed class RegressionAnalysis : IAnalysis
    {
        private readonly ILogger m_logger;
        /// <summary>
        /// Used by DoAnnounce to load the stored RegressionProperties and to store list settings;
        /// it is not used during calculation.
        /// </summary>
        private readonly IConverter m_converter;
        /// <summary>
        /// Passed to SetupListData so a list's series definition can be copied onto the channels
        /// derived from that list.
        /// </summary>
        private readonly IRecordFactory m_recordFactory;
        /// <summary>
        /// Shared text for a SingularException. It goes into every output channel and the report,
        /// and the covariance-matrix error adds the model name to it.
        /// </summary>
        private const string SingularError = "There is a linear dependency between the independent series";

        public RegressionAnalysis(ILogger logger, IConverter converter, UsageStatistics.IUsageCounter usageCounter,
            IRecordFactory recordFactory)
        {
            m_logger = logger;
            m_converter = converter;
            m_recordFactory = recordFactory;
            // Counts once per constructed instance, not once per announce or calculation.
            usageCounter.Increment("Framework.Analysis.Regression");
        }

        public IAnalysisInformation AnalysisInformation { get { return RegressionAnalysisInformation; } }

        /// <summary>
        /// A single static instance is shared by every RegressionAnalysis object, and
        /// AnalysisInformation returns that same object.
        /// </summary>
        public static RegressionAnalysisInformation RegressionAnalysisInformation { get; } = new RegressionAnalysisInformation();

        public bool NeedDataForAnnouncement { get { return false; } }

        /// <summary>
        /// Brings every model's series definitions in line with the current input. It drops
        /// definitions whose channel is gone, adds a definition for each new non-ordinal list and
        /// time series, and refreshes descriptions, list links and error flags. All models are
        /// edited the same way, so after it runs each model holds one definition per valid channel.
        /// </summary>
        public static void SetupListData(IRecordFactory recordFactory, CalculationResult input, ObservableCollection<RegressionModelDefinition> models)
        {
            // all the models should have equal amount of ListChannelBase.

            // Update the regression models with new lists and time series
            foreach (var model in models)
            {
                // ToList takes a snapshot, so Remove inside the loop does not change the
                // collection being enumerated, which would otherwise throw.
                foreach (var series in model.SeriesDefinitions.Definitions.ToList())
                {
                    var timeSeriesResult = input.FindChannelCalculationResult(series.ChannelId);
                    var listResult = input.Lists.ListFromListId(series.ChannelId);
                    // A definition survives only if its id matches a non-ordinal time series or a
                    // non-ordinal list. A channel that exists only as an ordinal result counts as
                    // removed, just like one that is missing.
                    if ((timeSeriesResult is null or { IsOrdinal: true }) && (listResult is null or { IsOrdinal: true }))
                    {
                        // channel removed.
                        model.SeriesDefinitions.Definitions.Remove(series);
                    }
                }
            }

            // update descriptions for lists
            foreach (var list in input.Lists.ListChannelCalculationResults.Where(list => !list.IsOrdinal))
            {
                foreach (var model in models)
                {
                    // Definitions are matched by ChannelId. The list's own id is used both as
                    // ChannelId and as ListId, and IsList marks it so later code can tell list
                    // rows from channel rows.
                    var series = model.SeriesDefinitions.Definitions.FirstOrDefault(s => s.ChannelId == list.Id);
                    if (series is null)
                    {
                        // new
                        series = new RegressionSeriesDefinition { ChannelId = list.Id };
                        model.SeriesDefinitions.Definitions.Add(series);
                    }
                    series.Description = list.Description;
                    series.ListId = list.Id;
                    series.IsList = true;
                }
            }

            // update descriptions for time series
            foreach (var channel in input.TimeSeries.ChannelCalculationResults)
            {
                foreach (var model in models)
                {
                    var series = model.SeriesDefinitions.Definitions.FirstOrDefault(s => s.ChannelId == channel.Id);
                    if (series is null)
                    {
                        // new
                        series = new RegressionSeriesDefinition { ChannelId = channel.Id };
                        model.SeriesDefinitions.Definitions.Add(series);
                    }
                    // A channel derived from a list takes over the settings of the list's
                    // definition through ApplyProperties2. The dependent flag is read before the
                    // copy and written back after it, so the copy does not change which series is
                    // the dependent. Custom definitions keep their own settings.
                    if (channel.ListId != null && !series.IsCustom)
                    {
                        // if it's a custom channel, we can't revert to the old list
                        var listSeries = model.SeriesDefinitions.Definitions.First(s => s.ChannelId == channel.ListId);
                        var isDependent = series.IsDependentSeries;
                        ManuscriptUtilities.ApplyProperties2(listSeries, series, recordFactory, null);
                        series.IsDependentSeries = isDependent;
                        series.IsList = false;
                    }
                    // When the channel carries an error, the error text replaces the description,
                    // so the definition shows the error wherever its description is displayed.
                    series.Description = channel.ErrorMessage ?? channel.Description;
                    series.HasInputError = channel.ErrorMessage != null;
                    series.ListId = channel.ListId;
                }
            }
        }

        /// <summary>
        /// A lighter refresh run at calculation time. It only rewrites descriptions and error flags
        /// and never adds or removes definitions, so the model structure set during announce stays
        /// as it is.
        /// </summary>
        public static void UpdateTitlesAndErrors(CalculationResult input, ObservableCollection<RegressionModelDefinition> models)
        {
            // The lookup groups definitions from all models by channel id. Indexing it with an id
            // that has no definitions gives an empty sequence, so channels no model references are
            // simply skipped.
            var groupedModels = models.SelectMany(m => m.SeriesDefinitions.Definitions).ToLookup(d => d.ChannelId);
            foreach (var channel in input.TimeSeries.ChannelCalculationResults)
            {
                foreach (var definition in groupedModels[channel.Id])
                {
                    definition.Description = channel.ErrorMessage ?? channel.Description;
                    definition.HasInputError = channel.ErrorMessage != null;

                    // Propagate error to the corresponding list series
                    if (definition.HasInputError && channel.ListId != null)
                    {
                        foreach (var s in groupedModels[channel.ListId])
                        {
                            s.HasInputError = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Announce phase. It prepares the result's structure (internal settings, pass-through
        /// copies and empty output channels) but computes no regression values. DoCalculate relies
        /// on the RegressionAnalysisState stored here.
        /// </summary>
        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator,
            object taskId,
            AnalysisProperties analysisProperties,
            CalculationResult inputData,
            CalculationResult result)
        {
            // When nothing relevant changed, the previous result and its state are kept untouched,
            // including DoNotRecalculate, so the next DoCalculate returns at once.
            if (!CheckForAnyChange(analysisProperties, inputData, result))
            {
                return ZallaRen.Common.Extensions.TaskExtensions.CompletedTrue;
            }

            // Clearing before initializing makes sure no output channels or settings from an
            // earlier announce survive into this one.
            result.ClearAll();
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

            var regressionProperties = new RegressionProperties();
            // The properties object filled here is the one kept in the state. So the legacy model
            // added below and the definition edits made by SetupListData are exactly what
            // DoCalculate later sees.
            analysisProperties.LoadRecord(regressionProperties, m_converter);
            var stateSetting = new RegressionAnalysisState { Properties = regressionProperties };
            result.InternalSettings = stateSetting;

            var models = regressionProperties.Models.RegressionModels;
            // The legacy model gets fixed settings. NeedsSaveAll and IsLegacyModel are only set
            // here and are read elsewhere.
            if (!models.Any())
            {
                // we need to add a first (legacy) model when there are no models.
                models.Add(new RegressionModelDefinition
                {
                    ModelName = "Model 1",
                    NeedsSaveAll = true, // This causes a migration from pre-multiple models to create a file with new format
                    IsLegacyModel = true,
                });
            }

            // Only non-ordinal lists are stored, matching the lists SetupListData turns into
            // definitions on the next line.
            AnalysisHelper.StoreListsAsInternalSettings<RegressionSeriesDefinition>(
                m_converter, inputData, analysisProperties, result, c => !c.IsOrdinal);
            SetupListData(m_recordFactory, inputData, models);

            // Pre-compute which channels are actually included in some regression model as independents
            var include = models.SelectMany(m => m.SeriesDefinitions.Definitions.Where(d => d.IncludeInRegressionCalculation)).ToHashSet(d => d.ChannelId);

            // Both tables are keyed by model OutputChannelId and filled from the dependent channel
            // of that model. A model without a dependent gets no entry, which later leaves its
            // output channels without metadata.
            var metaTable = new Dictionary<string, MetaAttributeCollection>();
            var descTable = new Dictionary<string, string>();

            foreach (var channelCalculationResult in inputData.TimeSeries.ChannelCalculationResults)
            {
                // Internal settings are stored for every input channel, used or not, because
                // GetInputDataForModel walks all of them during calculation.
                var settings = new InternalChannelSettings(analysisProperties.GetOrCreateChannelProperties(channelCalculationResult.Id), channelCalculationResult);

                result.StoreInternalChannelSettings(settings);
                m_logger.LogDebug($"RegressionAnalysis: Adding internal channel settings for channel {channelCalculationResult.Id}");

                // If this is a dependent channel, it means that it should be output (since it's dependent in at least one model)
                bool outputThis = regressionProperties.OutputDependentSeries;
                // Returns one OutputChannelId for each model (and each matching definition) in
                // which this channel is the dependent.
                var dependentModels = GetDependentModels(channelCalculationResult.Id, regressionProperties.Models.RegressionModels);
                if (dependentModels.Count > 0)
                {
                    // dependent is output, store it in meta
                    foreach (var dependentModel in dependentModels)
                    {
                        metaTable[dependentModel] = channelCalculationResult.MetaAttributes;
                        descTable[dependentModel] = channelCalculationResult.Description;
                    }
                    // Always output dependent series even if it's not selected as independent in any model.
                    // If no models require an output series, we skip it.
                    if (outputThis && !stateSetting.PassThroughChannels.ContainsKey(channelCalculationResult.Id))
                    {
                        // Output will need the original series.
                        var copiedChannel = new ChannelCalculationResult(channelCalculationResult);
                        result.TimeSeries.StoreChannelCalculationResult(copiedChannel);
                        stateSetting.PassThroughChannels.Add(copiedChannel.Id, copiedChannel);
                    }
                }

                // Being in the include set means some model uses the channel. A dependent is
                // therefore treated as independent here as well if its definition is flagged.
                var independent = include.Contains(channelCalculationResult.Id);
                
                // If this is an independent channel, and we need to output independent channels, output it
                if (regressionProperties.OutputIndependentSeries)
                {
                    // A used channel gets an output copy only when independents are to be output,
                    // and only if the dependent rule above did not already copy it.
                    if (independent && !stateSetting.PassThroughChannels.ContainsKey(channelCalculationResult.Id))
                    {
                        var copiedChannel = new ChannelCalculationResult(channelCalculationResult);
                        result.TimeSeries.StoreChannelCalculationResult(copiedChannel);
                        stateSetting.PassThroughChannels.Add(copiedChannel.Id, copiedChannel);
                    }
                }

                // A channel may sit in ActualInputChannelSettings and in PassThroughChannels at
                // the same time: the first feeds the regression, the second feeds the output copy.
                if (independent)
                {
                    // Let this one pass to CalculateForAncestor
                    stateSetting.ActualInputChannelSettings.Add(settings.Id, settings);
                }
                else if (!stateSetting.PassThroughChannels.ContainsKey(channelCalculationResult.Id))
                {
                    var copiedChannel = new ChannelCalculationResult(channelCalculationResult);
                    // The flag becomes true at the first error-free unused channel and stays true.
                    // It remains false only while every unused channel seen so far carries an
                    // error.
                    if (!stateSetting.CoverFullInputCalendar)
                    {
                        // consider all IsValid once found one to avoid unnecessary calculations.
                        stateSetting.CoverFullInputCalendar = string.IsNullOrEmpty(channelCalculationResult.ErrorMessage);
                    }

                    // Pass through non-error channels to avoid all of them to be marked as invalid.
                    result.TimeSeries.StoreChannelCalculationResult(copiedChannel);
                    stateSetting.PassThroughChannels.Add(copiedChannel.Id, copiedChannel);
                }
            }

            // Lists tied to the passed-through channels are copied into the result as well, so
            // list-derived output copies keep their list.
            inputData.CopyPassThroughLists(result, stateSetting.PassThroughChannels.Values);

            // Output channels exist only when at least one channel feeds a regression. Otherwise
            // OutputSettings stays empty and every model returns early in DoCalculate's loop.
            if (stateSetting.ActualInputChannelSettings.Count > 0)
            {
                // With one model no suffix is used. With several models, ", " plus the model name
                // is appended to every output description, for example ", Model 2".
                var includeModelDescription = models.Count > 1;

                foreach (var model in models)
                {
                    var coeffChannelId = model.OutputChannelId;

                    var modelDescription = string.Empty;
                    if (includeModelDescription)
                    {
                        modelDescription = ", " + model.ModelName;
                    }

                    // Coefficients are marked with ordinal frequency because their values are
                    // indexed by coefficient position, not by date.
                    var coeffMetaAttributes = new MetaAttributeCollection
                    {
                        { "Description", "coefficient" + modelDescription },
                        { "Frequency", "ordinal" }
                    };
                    coeffMetaAttributes.MakeReadOnly();
                    var outputSetting = new RegressionAnalysisOutputChannelState();
                    // When the model has no dependent, both lookups fail and commonMetaAttributes
                    // stays null. Each CreateChannelMetaAttributes call below then returns null,
                    // and that null is what triggers the "There is no dependent series" errors.
                    metaTable.TryGetValue(coeffChannelId, out var commonMetaAttributes);
                    descTable.TryGetValue(coeffChannelId, out var dependentDescription);
                    if (dependentDescription == null)
                    {
                        dependentDescription = string.Empty; // no description if none exists
                    }
                    // Joining the analysis id, the model's output id and "coeff" gives a
                    // coefficient channel id unique to this analysis and model.
                    var channelId = analysisProperties.Id.ToString() + coeffChannelId + "coeff";
                    outputSetting.Coefficients = new ChannelCalculationResult(
                        channelId,
                        channelId,
                        dependentDescription.JoinNotEmptyWithComma("coefficient" + modelDescription),
                        coeffMetaAttributes,
                        true,
                        null);
                    // Coefficients go to OrdinalSeries, not TimeSeries. The channel stays empty
                    // until DoCalculate builds its series from the collected CoefficientResults.
                    result.OrdinalSeries.StoreChannelCalculationResult(outputSetting.Coefficients);
                    // Without an EstimationChannelId the prediction channel stays null.
                    // CalculateRegression then stops this model with "No series are selected."
                    if (!string.IsNullOrEmpty(model.EstimationChannelId))
                    {
                        MetaAttributeCollection estimationMetaAttributes = CreateChannelMetaAttributes("predicted" + modelDescription, commonMetaAttributes);
                        outputSetting.RegressionChannelResult = new ChannelCalculationResult(
                            model.EstimationChannelId,
                            model.EstimationChannelId,
                            dependentDescription,
                            estimationMetaAttributes,
                            false,
                            null);
                        if (estimationMetaAttributes == null)
                        {
                            outputSetting.RegressionChannelResult.ErrorMessage = "There is no dependent series";
                        }
                        result.TimeSeries.StoreChannelCalculationResult(outputSetting.RegressionChannelResult);
                    }
                    // Residuals need both the model switch and a target channel id. The same null
                    // test on ResidualsChannelResult later decides whether residuals are computed
                    // at all.
                    if (model.OutputResidualsSeries &&
                        !string.IsNullOrEmpty(model.ResidualsChannelId))
                    {
                        MetaAttributeCollection residualsMetaAttributes = CreateChannelMetaAttributes("residuals" + modelDescription, commonMetaAttributes);
                        outputSetting.ResidualsChannelResult = new ChannelCalculationResult(
                            model.ResidualsChannelId,
                            model.ResidualsChannelId,
                            dependentDescription,
                            residualsMetaAttributes,
                            false,
                            null);
                        if (residualsMetaAttributes == null)
                        {
                            outputSetting.ResidualsChannelResult.ErrorMessage =
                                "There is no dependent series";
                        }
                        result.TimeSeries.StoreChannelCalculationResult(outputSetting.ResidualsChannelResult);
                    }
                    if (model.ShowStandardDeviation &&
                        !string.IsNullOrEmpty(model.UpperStdDevChannelId))
                    {
                        // Both standard-deviation channels pass UpperStdDevChannelId as the group
                        // hint, type Stripe, with sort order 0 for upper and 1 for lower, so they
                        // form one stripe group.
                        MetaAttributeCollection residualsMetaAttributes = CreateChannelMetaAttributes("predicted, std. dev. upper" + modelDescription,
                            commonMetaAttributes, model.UpperStdDevChannelId, GraphGroupType.Stripe, 0);
                        outputSetting.UpperStdDevChannelResult = new ChannelCalculationResult(
                            model.UpperStdDevChannelId,
                            model.UpperStdDevChannelId,
                            dependentDescription,
                            residualsMetaAttributes,
                            false,
                            null);
                        if (residualsMetaAttributes == null)
                        {
                            outputSetting.UpperStdDevChannelResult.ErrorMessage =
                                "There is no dependent series";
                        }
                        result.TimeSeries.StoreChannelCalculationResult(outputSetting.UpperStdDevChannelResult);
                    }
                    if (model.ShowStandardDeviation &&
                        !string.IsNullOrEmpty(model.LowerStdDevChannelId))
                    {
                        MetaAttributeCollection residualsMetaAttributes = CreateChannelMetaAttributes("predicted, std. dev. lower" + modelDescription,
                            commonMetaAttributes, model.UpperStdDevChannelId, GraphGroupType.Stripe, 1);
                        outputSetting.LowerStdDevChannelResult = new ChannelCalculationResult(
                            model.LowerStdDevChannelId,
                            model.LowerStdDevChannelId,
                            dependentDescription,
                            residualsMetaAttributes,
                            false,
                            null);
                        if (residualsMetaAttributes == null)
                        {
                            outputSetting.LowerStdDevChannelResult.ErrorMessage =
                                "There is no dependent series";
                        }
                        result.TimeSeries.StoreChannelCalculationResult(outputSetting.LowerStdDevChannelResult);
                    }
                    // Confidence bands exist only when the model forecasts and shows bands. Like
                    // the deviation channels, both share the upper band's id as the group hint,
                    // with sort orders 0 and 1.
                    if (model.DoForecasts &&
                        model.ShowForecastConfidenceBands)
                    {
                        if (!string.IsNullOrEmpty(model.UpperConfidenceBandChannelId))
                        {
                            MetaAttributeCollection residualsMetaAttributes = CreateChannelMetaAttributes("forecast, conf. band. upper" + modelDescription,
                                commonMetaAttributes, model.UpperConfidenceBandChannelId, GraphGroupType.Stripe, 0);
                            outputSetting.UpperConfidenceBand = new ChannelCalculationResult(
                                model.UpperConfidenceBandChannelId,
                                model.UpperConfidenceBandChannelId,
                                dependentDescription,
                                residualsMetaAttributes,
                                false,
                                null);
                            if (residualsMetaAttributes == null)
                            {
                                outputSetting.UpperConfidenceBand.ErrorMessage =
                                    "There is no dependent series";
                            }
                            result.TimeSeries.StoreChannelCalculationResult(outputSetting.UpperConfidenceBand);
                        }
                        if (!string.IsNullOrEmpty(model.LowerConfidenceBandChannelId))
                        {
                            MetaAttributeCollection residualsMetaAttributes = CreateChannelMetaAttributes("forecast, conf. band lower" + modelDescription,
                                commonMetaAttributes, model.UpperConfidenceBandChannelId, GraphGroupType.Stripe, 1);
                            outputSetting.LowerConfidenceBand = new ChannelCalculationResult(
                                model.LowerConfidenceBandChannelId,
                                model.LowerConfidenceBandChannelId,
                                dependentDescription,
                                residualsMetaAttributes,
                                false,
                                null);
                            if (residualsMetaAttributes == null)
                            {
                                outputSetting.LowerConfidenceBand.ErrorMessage =
                                    "There is no dependent series";
                            }
                            result.TimeSeries.StoreChannelCalculationResult(outputSetting.LowerConfidenceBand);
                        }
                    }

                    // DoCalculate finds a model's output channels through this key. Dictionary.Add
                    // throws on a key already present, so output channel ids must differ between
                    // models.
                    stateSetting.OutputSettings.Add(coeffChannelId, outputSetting);
                }
            }

            return ZallaRen.Common.Extensions.TaskExtensions.CompletedTrue;
        }

        /// <summary>
        /// Calculation phase. It fills the channels announced earlier with values or error
        /// messages, builds the coefficient series and the merged report, and finally sets
        /// DoNotRecalculate. It returns false only on cancellation.
        /// </summary>
        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties,
            CalculationResult inputData, CalculationResult result)
        {
            // Cancellation seen before any work leaves the result as the announce left it.
            if (coordinator.CancellationPending)
            {
                m_logger.LogDebug("RegressionAnalysis: cancelled");
                return ZallaRen.Common.Extensions.TaskExtensions.CompletedFalse;
            }

            // DoCalculate cannot run without a preceding DoAnnounce on the same result; any other
            // internal settings type throws.
            var internalState = result.InternalSettings;
            var stateSetting = internalState as RegressionAnalysisState;
            if (stateSetting == null)
            {
                throw new ArgumentException("Error in Regression analysis; state was not set during announce! Check the code!");
            }
            // Set at the end of a successful run, so calling DoCalculate again without a new
            // announce does nothing.
            if (stateSetting.DoNotRecalculate)
            {
                return ZallaRen.Common.Extensions.TaskExtensions.CompletedTrue;
            }

            var commonProperties = (RegressionProperties)stateSetting.Properties;
            // Refreshes descriptions and error flags from the current input before the input data
            // is built from the same definitions.
            UpdateTitlesAndErrors(inputData, commonProperties.Models.RegressionModels);

            var coefficientOutputData = new List<CoefficientResult>();

            // Builds one RegressionInputData per model, in model order, and the calendar shared by
            // all models. That calendar is null when no model's input is valid.
            List<RegressionInputData> allInputData = GetInputDataForAllModels(result.InternalChannelSettings, stateSetting,
                commonProperties, out var commonCalendar);

            // The lists are attached so the report can put list descriptions in front of series
            // descriptions.
            foreach (var input in allInputData) input.Lists = inputData.Lists;
            // Pass-through copies get their series before the models run. A null common calendar
            // falls back to a channel's own calendar inside that method.
            SetSeriesOrErrorValuesOnNonIncludedChannels(commonCalendar, stateSetting, inputData);

            // One slot per model, indexed by model position. The report then keeps model order
            // however the parallel tasks finish, and a slot stays null for a model skipped before
            // it wrote any rows.
            List<Report.ReportRow>[] rowGroups = new List<Report.ReportRow>[allInputData.Count];
            // The tracker spans 100 units. Each model gets a share of it through a sub-tracker
            // below.
            var tracker = new ProgressReportTracker(coordinator, taskId, 100);
            // The loop index from Parallel.ForEach is the model's position in allInputData, which
            // matches the model order of the properties.
            var calculationTask = Parallel.ForEach(allInputData, ProcessorCountParallelism, (input, parallelState, modelIndex) =>
            {
                var model = input.Model;
                // have to find the appropriate settings for the model
                if (!stateSetting.OutputSettings.TryGetValue(model.OutputChannelId,
                        out RegressionAnalysisOutputChannelState channelState))
                {
                    // return compeltedTrue if the current model doesn't output
                    // anything.
                    return;
                }

                var rows = new List<Report.ReportRow>();
                rowGroups[modelIndex] = rows;
                // Each sub-tracker gets 100 divided by the model count using integer division; for
                // 3 models that is 33 units each. Only the model at index 0 writes the result's
                // covariance matrix, so concurrent models never write it.
                RegressionCalculationResult regressionResult = CalculateRegression(input, rows, channelState, tracker.CreateSubTracker(100 / commonProperties.Models.RegressionModels.Count, 100),
                    result, modelIndex == 0); // we only generate the first covariance.
                // Null means the model failed: its channels and report rows already carry the
                // error, and the other models keep running.
                if (regressionResult == null)
                {
                    return;
                }
                // Stop ends the whole loop, so the result reports incomplete and DoCalculate
                // returns false.
                if (regressionResult.WasCanceled)
                {
                    m_logger.LogDebug("RegressionAnalysis: cancelled");
                    // exit Parallel.ForEach() here
                    parallelState.Stop();
                    return;
                }
                // Coefficient is null when the model has no coefficient channel or the matrix was
                // singular.
                if (regressionResult.Coefficient != null)
                {
                    // Several model tasks may add at once, and List is not safe for concurrent
                    // writes.
                    lock (coefficientOutputData)
                    {
                        coefficientOutputData.Add(regressionResult.Coefficient);
                    }
                }
            });

            // When all been calculated, then update the coefficient channel series
            if (!calculationTask.IsCompleted)
            {
                // broke the loop, so meaning that it was cancelled.
                return ZallaRen.Common.Extensions.TaskExtensions.CompletedFalse;
            }
            // All coefficient series share one calendar covering every model. For example, one
            // model with 3 coefficients from index 0 and another with 4 from index 0 give a
            // calendar starting at 0 with length 4.
            if (coefficientOutputData.Count > 0)
            {
                var minStart = coefficientOutputData.Min(a => a.Observations.StartIndex);
                var maxEnd = coefficientOutputData.Max(a => a.Observations.StartIndex + a.Observations.Count);
                var calendar = new SeriesCalendar(minStart, maxEnd - minStart);

                foreach (var outputResult in coefficientOutputData)
                {
                    ChannelCalculationResult coefficientsResult = outputResult.Result;
                    ObservationValueCollection observations = outputResult.Observations;
                    var labels = outputResult.Labels;

                    // Each coefficient series gets value labels starting at its own start index,
                    // so every value is labelled with the matching regressor name from the legend.
                    coefficientsResult.Series = new Series(outputResult.Name, null, observations, calendar,
                        coefficientsResult.MetaAttributes, new ValueLabels(observations.StartIndex, labels));
                }
            }

            // concat the rows from each model. List.Count will do the initial sizing.
            var report = new List<Report.ReportRow>(rowGroups.Where(x => x != null).Sum(x => x.Count));
            // Groups are joined in model order. Null or empty groups are skipped without adding a
            // separator.
            for (int g = 0; g < rowGroups.Length; ++g)
            {
                var currentGroup = rowGroups[g];
                if (currentGroup == null || currentGroup.Count == 0)
                {
                    continue;
                }

                // A blank five-column row goes before every non-empty group whose index is above
                // zero.
                if (g > 0)
                {
                    // add an empty row to space the results between the models a little bit.
                    var emptyRow = MakeReportRow(5);
                    report.Add(emptyRow);
                }

                report.AddRange(currentGroup);
            }

            // Each model's report method also assigns ReportGridData with only its own rows. This
            // final assignment replaces that with the merged report of all models.
            result.ReportGridData = new ReportGridData(5, report);
            // Set only after a complete run. A cancelled run returns earlier and leaves the flag
            // false, so the next call calculates again.
            stateSetting.DoNotRecalculate = true;
            return ZallaRen.Common.Extensions.TaskExtensions.CompletedTrue;
        }

        /// <summary>
        /// Runs one model from start to finish. After input checks it builds the aligned vectors,
        /// solves for the coefficients, computes estimates, residuals, bands and forecasts, and
        /// writes them onto the channels in state, its report rows and, if asked, the covariance
        /// matrix. Each failure writes errors and returns null. Cancellation returns a result with
        /// WasCanceled set, and success returns the coefficient result or a result without
        /// coefficients.
        /// </summary>
        private static RegressionCalculationResult CalculateRegression(RegressionInputData input, List<Report.ReportRow> rows, RegressionAnalysisOutputChannelState state, IProgressReportTracker tracker, CalculationResult result, bool generateCovarianceMatrix)
        {
            var model = input.Model;
            string modelDescription = null;
            // With several models the report names get the model name after a space, for example
            // "Regression report Model 2".
            if (input.HasSeveralModels)
            {
                modelDescription = " " + model.ModelName;
            }

            // Invalid input stops the model before any vectors are built, and the input's own
            // error text is used everywhere.
            if (!input.IsValid)
            {
                SetError(state, input.ErrorText, model);
                SetErrorReportResult("Regression report" + modelDescription, input.ErrorText, rows, 5);
                if (generateCovarianceMatrix)
                {
                    SetErrorMatrixResult(result, input.ErrorText + " in " + model.ModelName);
                }
                return null;
            }

            // The prediction channel is null when the model has no EstimationChannelId. SetError
            // still runs so that every other announced channel is marked as failed.
            if (state.RegressionChannelResult == null)
            {
                SetError(state, input.ErrorText, model);
                SetErrorReportResult("Regression report" + modelDescription, "No series are selected.", rows, 5);
                if (generateCovarianceMatrix)
                {
                    SetErrorMatrixResult(result, "No series are selected in " + model.ModelName);
                }

                return null;
            }

            // In all three arrays slot 0 holds the dependent and slots 1 to n hold the
            // independents, in the order of input.Independents.
            var vectors = new Vector[input.Independents.Count + 1];
            var fullVectors = new Vector[input.Independents.Count + 1];
            var forecastPartialVectors = new PartialVector[input.Independents.Count + 1];

            // The dependent is differenced only when its diff method is not None. Each independent
            // is differenced on its own per CalculateDiffOnChannel, so the model can mix raw and
            // differenced regressors.
            var diff = input.GetDiffCalculationMethod(input.Dependent.Id);
            var dependentInputObservations = diff == RegressionDiffCalculationMethod.None ? input.Dependent.Series.Observations : input.Dependent.Series.Observations.Difference();
            var independentInputObservations = input.Independents.Select(s => input.CalculateDiffOnChannel(s.Id) ? s.Series.Observations.Difference() : s.Series.Observations).ToArray();
            var inputSeries = new List<ObservationValueCollection>(1 + input.Independents.Count) { dependentInputObservations };
            inputSeries.AddRange(independentInputObservations);

            SeriesIntersection seriesIntersection;
            try
            {
                // integrityBridging is passed true. An InvalidOperationException from the
                // intersection is reported as a model error rather than being allowed to escape.
                seriesIntersection = new(inputSeries, input.Dependent.Series.Calendar, model.CalculationRangeStart, model.CalculationRangeEnd, integrityBridging: true);
            }
            catch (InvalidOperationException ex)
            {
                SetError(state, ex.Message, model);
                SetErrorReportResult("Regression report" + modelDescription, ex.Message, rows, 5);
                if (generateCovarianceMatrix)
                {
                    SetErrorMatrixResult(result, ex.Message + " in " + model.ModelName);
                }
                return null;
            }

            // An intersection with no rows means the series share no usable observation inside the
            // calculation range.
            if (seriesIntersection.Count == 0)
            {
                SetError(state, "Found no values in common for the series", model);
                SetErrorReportResult("Regression report" + modelDescription, "Found no values in common for the series", rows, 5);
                if (generateCovarianceMatrix)
                {
                    SetErrorMatrixResult(result, "Found no values in common for the series in " + model.ModelName);
                }
                return null;
            }

            // Progress ticks 10, 30, 30, 20 and 10 add up to the 100 units of the sub-tracker.
            if (tracker.CancellationPending)
            {
                return new RegressionCalculationResult(true, null);
            }
            tracker.Tick(10); // 10%

            // vectors holds only the rows where all series intersect and is used for fitting.
            // fullVectors covers the whole calculation range, so estimates and residuals can be
            // produced for dates outside the intersection too.
            vectors[0] = seriesIntersection.GetVector(dependentInputObservations, 0);
            fullVectors[0] = dependentInputObservations.AsVector(input.CalculationRangeStartIndex, input.CalculationRangeCount);
            // fullDependent is the undifferenced dependent over the calculation range. The diff
            // modes use it to rebuild levels from estimated differences.
            var fullDependent = input.Dependent.Series.Observations.AsVector(input.CalculationRangeStartIndex, input.CalculationRangeCount);
            // Degrees of freedom are the observations minus the coefficients. For example, 20 rows
            // with 3 independents give 20 - 4 = 16, and with no intercept one coefficient fewer
            // gives 17.
            var degreesOfFreedom = vectors[0].Count - vectors.Length;
            if (model.NoIntercept)
            {
                degreesOfFreedom++;
            }

            if (degreesOfFreedom <= 0)
            {
                SetError(state, "Degrees of freedom is too low", model);
                SetErrorReportResult("Regression report" + modelDescription, "Degrees of freedom is too low", rows, 5);
                if (generateCovarianceMatrix)
                {
                    SetErrorMatrixResult(result, "Degrees of freedom is too low in " + model.ModelName);
                }
                return null;
            }

            // Forecast vectors are built only when ForecastCount is positive. Otherwise the
            // forecast slots stay null and the forecast branch below is skipped.
            bool doForecasts = input.ForecastCount > 0;
            for (int i = 1; i < vectors.Length; ++i)
            {
                var independent = input.Independents[i - 1].Series;
                var independentSeriesObservations = independentInputObservations[i - 1];

                vectors[i] = seriesIntersection.GetVector(independentSeriesObservations, 0);
                fullVectors[i] = independentSeriesObservations.AsVector(input.CalculationRangeStartIndex, input.CalculationRangeCount);
                if (doForecasts)
                {
                    // Takes as many forecast values as the independent has past the forecast
                    // start, capped at ForecastCount. For example, an independent ending at index
                    // 110 with the forecast starting at 100 and 20 forecasts asked gives 10
                    // values.
                    var forecastsInDependentCount = Math.Min(independentSeriesObservations.StartIndex + independentSeriesObservations.Count - input.ForecastStartIndex, input.ForecastCount);
                    var tempForecastVector = independentSeriesObservations.AsVector(input.ForecastStartIndex, forecastsInDependentCount);
                    // The partial vector keeps the full forecast length of 20 in that example,
                    // even though only 10 values exist.
                    forecastPartialVectors[i] = new PartialVector(tempForecastVector, input.ForecastCount);
                }
            }

            if (tracker.CancellationPending)
            {
                return new RegressionCalculationResult(true, null);
            }

            try
            {
                bool noIntercept = model.NoIntercept;

                // The intercept and no-intercept paths use different matrix, beta, estimate and
                // forecast routines. Every pair below must follow the same noIntercept choice, or
                // the coefficient counts would not match.
                var covarianceMatrix = noIntercept ? RegressionCalculations.CalculateRegressionMatrixNoIntercept(vectors) : RegressionCalculations.CalculateRegressionMatrix(vectors);
                if (tracker.CancellationPending)
                {
                    return new RegressionCalculationResult(true, null);
                }
                tracker.Tick(30); // 40%

                var betas = noIntercept ? RegressionCalculations.CalculateRegressionBNoIntercept(vectors) : RegressionCalculations.CalculateRegressionB(vectors);
                if (tracker.CancellationPending)
                {
                    return new RegressionCalculationResult(true, null);
                }
                tracker.Tick(30); // 70%

                // The copy is the matrix that later feeds the standard errors, the confidence
                // bands and, once scaled, the published covariance matrix. covarianceMatrix itself
                // goes to SolveEquation and InvertSubstitution.
                var matrixCopy = new Matrix(covarianceMatrix);

                // gaussBetas are the coefficients used from here on for estimates, forecasts, the
                // report and the coefficient channel. The betas vector serves only as the
                // right-hand side.
                Vector gaussBetas = Matrix.SolveEquation(covarianceMatrix, betas);

                matrixCopy.InvertSubstitution(covarianceMatrix);
                if (tracker.CancellationPending)
                {
                    return new RegressionCalculationResult(true, null);
                }
                tracker.Tick(20); // 90%

                // Estimates on the intersection and on the full range are computed on two tasks.
                // Reading Result waits for both before anything uses them.
                var calcEstimatesOnAll = Task<Vector>.Factory.StartNew(() => noIntercept ? RegressionCalculations.CalculateEstimatedNoIntercept(vectors, gaussBetas) : RegressionCalculations.CalculateEstimated(vectors, gaussBetas),
                    CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
                var calcEstimatesOnFull = Task<Vector>.Factory.StartNew(() => noIntercept ? RegressionCalculations.CalculateEstimatedNoIntercept(fullVectors, gaussBetas) : RegressionCalculations.CalculateEstimated(fullVectors, gaussBetas),
                    CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
                var estimated = calcEstimatesOnAll.Result;
                var estimatedFull = calcEstimatesOnFull.Result;

                // The residual vector over the intersection and the counts feed the container that
                // derives the standard error, R2 and the other statistics; its last argument tells
                // it whether an intercept is present.
                var diffVector = vectors[0] - estimated;
                var calculator = new RegressionCalculationContainer(diffVector, vectors[0], estimated, degreesOfFreedom, vectors.Length - 1, seriesIntersection.Count, !noIntercept);

                Vector upperStandardDeviation = null;
                Vector lowerStandardDeviation = null;

                // For Legacy the fit bands are taken from the estimates before the last
                // actual level is added to them. For all other methods they are computed further
                // down.
                if (diff == RegressionDiffCalculationMethod.Legacy)
                {
                    upperStandardDeviation = CalculateStdDev(estimatedFull, calculator.StandardError,
                        model.StandardDeviationFactor, true);
                    lowerStandardDeviation = CalculateStdDev(estimatedFull, calculator.StandardError,
                        model.StandardDeviationFactor, false);
                }

                // Standard errors come from matrixCopy and the regression standard error before
                // matrixCopy is scaled further down.
                var standardErrors = RegressionCalculations.CalculateStandardErrors(matrixCopy, calculator.StandardError);
                bool canCalculateResiduals = state.ResidualsChannelResult != null;
                ObservationValueCollection residuals = null;
                if (canCalculateResiduals)
                {
                    // Residuals are taken here, before the Aggregated block and before the Legacy
                    // level is added. In diff modes they therefore compare differenced values.
                    residuals = CalculateResiduals(input, fullVectors[0], estimatedFull);
                }

                // Aggregated turns estimated differences into levels with a running sum that
                // restarts from the actual dependent wherever an estimate is missing. Example:
                // actual 100 where the estimate is NaN, then estimates 2 and 3, gives NaN, 102 and
                // 105. If the actual is missing as well, the sum stays NaN until an estimate meets
                // a present actual.
                if (diff == RegressionDiffCalculationMethod.Aggregated)
                {
                    var sum = new SumKahan(double.NaN);
                    for (int i = 0; i < fullDependent.Count; ++i)
                    {
                        double estval = estimatedFull[i];
                        if (double.IsNaN(estval))
                        {
                            sum = new SumKahan(fullDependent[i]);
                            estimatedFull[i] = double.NaN;
                        }
                        else
                        {
                            if (double.IsNaN(sum.Sum))
                            {
                                var dwalue = fullDependent[i];
                                if (!double.IsNaN(dwalue))
                                {
                                    sum = new SumKahan(dwalue);
                                    sum.Add(estval);
                                }
                            }
                            else
                            {
                                sum.Add(estval);
                            }
                            estimatedFull[i] = sum.Sum;
                        }
                    }
                }

                // Stays NaN unless forecasts can be paired with actuals, and NaN keeps the
                // "Standard error of forecasts" row out of the report.
                double standardErrorOfForecasts = double.NaN;
                ObservationValueCollection englobededObservations;
                if (doForecasts)
                {
                    // The dependent has no forecast values of its own, so slot 0 gets another
                    // vector just to fill it. The confidence routines never read slot 0: one uses
                    // 1 for the intercept there, the other starts at slot 1.
                    forecastPartialVectors[0] = forecastPartialVectors[1]; // dependent is not there initially

                    var forecasts = noIntercept ? RegressionCalculations.CalculateEstimatedForecastsNoIntercept(forecastPartialVectors, gaussBetas) : RegressionCalculations.CalculateEstimatedForecasts(forecastPartialVectors, gaussBetas);
                    var forecastObservations = forecasts.AsObservations(0, ObservationProperties.Forecast);
                    // In diff modes the forecasts are differences and are rebuilt into levels in
                    // acc before the bands and the output use them.
                    if (diff != RegressionDiffCalculationMethod.None)
                    {
                        if (diff == RegressionDiffCalculationMethod.Legacy)
                        {
                            estimatedFull += fullDependent; // last actual series observation
                        }
                        var acc = new Vector(forecastObservations.Count);
                        // The forecast period starts right after the last intersection row, and
                        // the Legacy loop reads actual dependent values from that absolute index
                        // on.
                        var firstForecastIndex = seriesIntersection.StartIndex + seriesIntersection.Count;
                        // With Legacy the first forecast builds on the last actual dependent
                        // value. Otherwise it builds on the last accumulated estimate. Example:
                        // last actual 50 and first delta 2 gives 52.
                        var prevEstimate = diff == RegressionDiffCalculationMethod.Legacy ? fullDependent.LastValue : estimatedFull.LastValue;
                        acc[0] = prevEstimate + forecastObservations[0].Value;
                        if (diff == RegressionDiffCalculationMethod.Legacy)
                        {
                            // With Legacy, each later step uses the actual dependent value at
                            // that date when one exists. Only missing actuals fall back to the
                            // previous forecast. Example: actual 53 and delta 1 gives 54, whatever
                            // the previous forecast was.
                            for (int i = 1; i < forecastObservations.Count; ++i)
                            {
                                var observation = input.Dependent.Series.Observations[firstForecastIndex + i];
                                acc[i] = (observation.IsMissing ? acc[i - 1] : observation.Value) + forecastObservations[i].Value;
                            }
                        }
                        else
                        {
                            // Without Legacy each forecast adds its difference to the previous
                            // accumulated forecast. For example, first forecast 82 and differences
                            // 3 and -1 give 85 and 84.
                            for (int i = 1; i < forecastObservations.Count; ++i)
                            {
                                acc[i] = acc[i - 1] + forecastObservations[i].Value;
                            }
                        }
                        forecasts = acc;
                        // The rebuilt levels replace the differences, so the bands below and the
                        // pairing with actuals both work on levels.
                        forecastObservations = new ObservationValueCollection(acc, 0, true);
                    }
                    // The prediction series is the estimates from the calculation range start
                    // followed directly by the forecasts.
                    englobededObservations = estimatedFull.AsObservations(input.CalculationRangeStartIndex).Append(forecastObservations);

                    if (model.ShowForecastConfidenceBands)
                    {
                        // The bands use the unscaled matrixCopy and the standard error as a
                        // separate factor. This is why they must be computed before matrixCopy is
                        // multiplied further down.
                        var confidenceBand = noIntercept ? CalculateForecastConfidenceDiffVectorNoIntercept(forecastPartialVectors, forecasts.Count, model.ConfidenceProbability, degreesOfFreedom, calculator.StandardError, matrixCopy) : CalculateForecastConfidenceDiffVector(forecastPartialVectors, forecasts.Count, model.ConfidenceProbability, degreesOfFreedom, calculator.StandardError, matrixCopy);

                        // Symmetric bands: a forecast of 50 with a half-width of 4 gives 54 and
                        // 46.
                        var upperConfidenceBand = forecasts + confidenceBand;
                        var lowerConfidenceBand = forecasts - confidenceBand;

                        var upperConfidenceBandObservations = upperConfidenceBand.AsObservations(input.ForecastStartIndex, ObservationProperties.Forecast);
                        var lowerConfidenceBandObservations = lowerConfidenceBand.AsObservations(input.ForecastStartIndex, ObservationProperties.Forecast);

                        // Store the series onto the calculation result objects.
                        if (state.UpperConfidenceBand != null)
                        {
                            state.UpperConfidenceBand.Series = new Series("Conf. band. upper" + modelDescription, null,
                                upperConfidenceBandObservations, input.Dependent.Series.Calendar,
                                state.UpperConfidenceBand.MetaAttributes, null);
                        }

                        if (state.LowerConfidenceBand != null)
                        {
                            state.LowerConfidenceBand.Series = new Series("Conf. band. lower" + modelDescription, null,
                                lowerConfidenceBandObservations, input.Dependent.Series.Calendar,
                                state.LowerConfidenceBand.MetaAttributes, null);
                        }
                    }

                    var observations = input.Dependent.Series.Observations;
                    var forecastOffset = input.CalculationRangeStartIndex + estimatedFull.Count;
                    // Forecasts are paired only where actual dependent values exist. For example,
                    // estimates covering 0 to 99 put the offset at 100; forecasts ending at 120
                    // and actuals ending at 110 give 10 pairs. A count of zero or less yields no
                    // pairs and NaN.
                    var validForecastCount = Math.Min(englobededObservations.StartIndex + englobededObservations.Count, observations.StartIndex + observations.Count) - forecastOffset;
                    var forecastsWithActuals = PairForecastsWithDependent(forecastObservations, observations, forecastOffset, validForecastCount, out standardErrorOfForecasts);

                    // Out-of-sample residuals are actual minus forecast and are appended after the
                    // in-sample residuals.
                    if (canCalculateResiduals && model.CalculateResidualsOnForecasts && validForecastCount > 0)
                    {
                        residuals = residuals.Append(new ObservationValueCollection(forecastsWithActuals.Select(v => v.Actual - v.Forecast).ToArray(), 0));
                    }
                }
                else
                {
                    // make sure that it's set.
                    if (diff == RegressionDiffCalculationMethod.Legacy)
                    {
                        // With Legacy and no forecasts the undifferenced dependent is still added,
                        // so the prediction is a level either way.
                        estimatedFull += fullDependent; // last actual series observation
                    }
                    englobededObservations = estimatedFull.AsObservations(input.CalculationRangeStartIndex);
                }

                // this block is rather duplicate from above
                if (diff != RegressionDiffCalculationMethod.Legacy)
                {
                    // Apart from Legacy, the deviation bands are built from the final estimates,
                    // that is after aggregation. Example: estimate 10, standard error 2 and factor
                    // 1.5 give 13 and 7.
                    upperStandardDeviation = CalculateStdDev(estimatedFull, calculator.StandardError,
                        model.StandardDeviationFactor, true);
                    lowerStandardDeviation = CalculateStdDev(estimatedFull, calculator.StandardError,
                        model.StandardDeviationFactor, false);
                }

                // Scaling by the squared standard error turns the matrix into the covariance
                // matrix published below. It must come after the standard errors and bands, which
                // used the unscaled form.
                matrixCopy.Multiply(calculator.StandardErrorSquared);

                // Trim is applied only to the prediction; the other series are stored as computed.
                state.RegressionChannelResult.Series = new Series("Regression prediction" + modelDescription, null,
                    englobededObservations.Trim(), input.Dependent.Series.Calendar, state.RegressionChannelResult.MetaAttributes, null);

                if (canCalculateResiduals)
                {
                    state.ResidualsChannelResult.Series = new Series("Residuals" + modelDescription, null, residuals, input.Dependent.Series.Calendar,
                        state.ResidualsChannelResult.MetaAttributes, null);
                }

                // Store the series onto the calculation result objects.
                if (state.UpperStdDevChannelResult != null)
                {
                    // Undo subtracting start date to get the real values, and truncate to calculation range.
                    var observations = upperStandardDeviation.AsObservations(input.CalculationRangeStartIndex);
                    state.UpperStdDevChannelResult.Series = new Series("Std. dev. upper" + modelDescription, null, observations, input.Dependent.Series.Calendar,
                        state.UpperStdDevChannelResult.MetaAttributes, null);
                }

                if (state.LowerStdDevChannelResult != null)
                {
                    // Undo subtracting start date to get the real values, and truncate to calculation range.
                    var observations = lowerStandardDeviation.AsObservations(input.CalculationRangeStartIndex);
                    state.LowerStdDevChannelResult.Series = new Series("Std. dev. lower" + modelDescription, null, observations, input.Dependent.Series.Calendar,
                        state.LowerStdDevChannelResult.MetaAttributes, null);
                }

                // Bands were announced but no forecasts were produced, for example when the
                // forecast count was zero, so both bands get an explanatory error instead of
                // staying empty.
                if (state.UpperConfidenceBand != null && state.LowerConfidenceBand != null)
                {
                    if (state.UpperConfidenceBand.Series == null || state.LowerConfidenceBand.Series == null)
                    {
                        state.UpperConfidenceBand.ErrorMessage = "No forecasted values was produced with current settings";
                        state.LowerConfidenceBand.ErrorMessage = "No forecasted values was produced with current settings";
                    }
                }

                // The returned labels, such as intercept and regressor descriptions, name the rows
                // and columns of the covariance matrix and label the coefficient values.
                var regressionIndependents = SetCalculatedReportResult(result, 5, vectors[0].Count, degreesOfFreedom, calculator, standardErrorOfForecasts, gaussBetas, standardErrors, input, seriesIntersection, "Regression report" + modelDescription, rows, noIntercept);
                if (generateCovarianceMatrix)
                {
                    var source = "Covariance matrix for the estimated parameters";
                    if (input.HasSeveralModels)
                    {
                        source += " of " + model.ModelName;
                    }
                    result.MatrixResult = new MatrixResult(matrixCopy, true, regressionIndependents, regressionIndependents, source);
                }

                // With no coefficient channel the method falls through to the final return, which
                // has no coefficient result.
                if (state.Coefficients != null)
                {
                    var forecasts = gaussBetas.AsObservations(0);
                    return new RegressionCalculationResult(new CoefficientResult("Coefficient" + modelDescription, state.Coefficients, regressionIndependents, forecasts));
                }
            }
            catch (SingularException)
            {
                // A singular matrix means the regressors are linearly dependent. Errors are
                // written, and the method still reaches the final tick and returns a result that
                // is not cancelled.
                SetError(state, SingularError, model);
                SetErrorReportResult("Regression report" + modelDescription, SingularError, rows, 5);
                if (generateCovarianceMatrix)
                {
                    SetErrorMatrixResult(result, "There is a linear dependency between the independent series in " + model.ModelName);
                }
            }

            tracker.Tick(10);
            // Reached after a singular matrix or when no coefficient channel exists. DoCalculate
            // then adds nothing to the coefficient list.
            return new RegressionCalculationResult(false, null);
        }

        /// <summary>
        /// Pairs each forecast with the actual dependent value at the same date and returns the
        /// root mean squared difference over the pairs where both are present. Pairs with a missing
        /// side are still returned so residuals keep their positions.
        /// </summary>
        private static List<(ObservationValue Forecast, ObservationValue Actual)> PairForecastsWithDependent(ObservationValueCollection forecasts, ObservationValueCollection dependants, int forecastOffset, int observationCount, out double standardErrorOfForecasts)
        {
            if (observationCount <= 0)
            {
                standardErrorOfForecasts = double.NaN;
                return null;
            }
            var list = new List<(ObservationValue Forecast, ObservationValue Actual)>(observationCount);
            var sse = new SumKahan();
            int validObservationCount = 0;
            for (var i = 0; i < observationCount; ++i)
            {
                var forecast = forecasts[i];
                // Forecast i lines up with the actual at absolute index forecastOffset + i, since
                // forecasts start right after the estimated range.
                var actual = dependants[i + forecastOffset];
                if (!forecast.IsMissing && !actual.IsMissing)
                {
                    var diff = actual.Value - forecast.Value;
                    sse.Add(diff * diff);
                    ++validObservationCount;
                }
                list.Add((forecast, actual));
            }
            // If no pair has both values, the division is 0/0 and the result is NaN, which hides
            // the report row.
            standardErrorOfForecasts = Math.Sqrt(sse.Sum / validObservationCount);
            return list;
        }

        /// <summary>
        /// Residuals are actual minus estimate, placed from the calculation range start so they
        /// line up with the prediction series.
        /// </summary>
        internal static ObservationValueCollection CalculateResiduals(RegressionInputData input, Vector fullDependent, Vector fullEstimated)
        {
            var diffVector = fullDependent - fullEstimated;
            return diffVector.AsObservations(input.CalculationRangeStartIndex);
        }

        /// <summary>
        /// Marks every output of one model as failed. Each channel that exists gets "Error in
        /// regression analysis: " plus the message, residuals get a fixed text, and the
        /// rolling-type output series of the model are marked too. Channels that were never
        /// announced stay null and are skipped.
        /// </summary>
        internal static void SetError(RegressionAnalysisOutputChannelState state, string message, RegressionModelDefinition model)
        {
            if (state.RegressionChannelResult != null)
            {
                state.RegressionChannelResult.ErrorMessage = "Error in regression analysis: " + message;
            }

            if (state.ResidualsChannelResult != null)
            {
                state.ResidualsChannelResult.ErrorMessage = "Error in regression analysis, no residuals calculated";
            }

            if (state.UpperStdDevChannelResult != null)
            {
                state.UpperStdDevChannelResult.ErrorMessage = "Error in regression analysis: " + message;
            }

            if (state.LowerStdDevChannelResult != null)
            {
                state.LowerStdDevChannelResult.ErrorMessage = "Error in regression analysis: " + message;
            }

            if (state.UpperConfidenceBand != null)
            {
                state.UpperConfidenceBand.ErrorMessage = "Error in regression analysis: " + message;
            }

            if (state.LowerConfidenceBand != null)
            {
                state.LowerConfidenceBand.ErrorMessage = "Error in regression analysis: " + message;
            }

            if (state.Coefficients != null)
            {
                state.Coefficients.ErrorMessage = "Error in regression analysis: " + message;
            }

            if (state.R2 != null)
            {
                state.R2.ErrorMessage = "Error in regression analysis: " + message;
            }

            if (state.DurbinWatson != null)
            {
                state.DurbinWatson.ErrorMessage = "Error in regression analysis: " + message;
            }

            if (state.Schwarz != null)
            {
                state.Schwarz.ErrorMessage = "Error in regression analysis: " + message;
            }

            if (model != null)
            {
                // The rolling output series are found by the model's OutputChannelId, once for
                // each of the coefficient, p-value and t-value types.
                var capturedModel = model;

                foreach (var channel in state.GetOutputSeriesForModel(capturedModel.OutputChannelId, RollingRegressionOutputChannelType.Coefficient))
                {
                    channel.ErrorMessage = "Error in regression analysis: " + message;
                }
                foreach (var channel in state.GetOutputSeriesForModel(capturedModel.OutputChannelId, RollingRegressionOutputChannelType.PValue))
                {
                    channel.ErrorMessage = "Error in regression analysis: " + message;
                }
                foreach (var channel in state.GetOutputSeriesForModel(capturedModel.OutputChannelId, RollingRegressionOutputChannelType.TValue))
                {
                    channel.ErrorMessage = "Error in regression analysis: " + message;
                }
            }
        }

        /// <summary>
        /// Any settings that are not a RegressionAnalysisState, including none from an earlier run,
        /// force a full announce. Otherwise only time-series changes detected by AnalysisHelper
        /// count.
        /// </summary>
        internal static bool CheckForAnyChange(ManuscriptPropertiesBase analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            if (!(result.InternalSettings is RegressionAnalysisState))
            {
                return true;
            }
            return AnalysisHelper.HasSomeTimeSeriesChanged(analysisProperties, inputData, result);
        }

        /// <summary>
        /// Collects the OutputChannelId of each model in which the channel is marked dependent. A
        /// model holding two dependent definitions for the same channel adds its id twice; in
        /// DoAnnounce this only rewrites the same table entries.
        /// </summary>
        internal static List<string> GetDependentModels(string channelId, IEnumerable<RegressionModelDefinition> regressionModels)
        {
            var result = new List<string>();
            foreach (var model in regressionModels)
            {
                foreach (var seriesDefinition in model.SeriesDefinitions.Definitions)
                {
                    if (seriesDefinition.ChannelId == channelId &&
                        seriesDefinition.IsDependentSeries)
                    {
                        result.Add(model.OutputChannelId);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Writes a heading row and a message row. If the model's rows already hold something, a
        /// blank row goes first to separate them.
        /// </summary>
        private static void SetErrorReportResult(string reportName, string message, List<Report.ReportRow> rows, int columns)
        {
            if (rows.Count > 0)
            {
                rows.Add(MakeReportRow(columns));
            }
            rows.AddRange(new[]
                {
                    MakeReportRow(columns, new StaticTextCell(reportName, null, ReportCellStyle.Heading1)),
                    MakeReportRow(columns, new StaticTextCell(message, null))
                });
        }
        /// <summary>
        /// A zero-by-zero matrix with the error text as its source stands in for the covariance
        /// matrix, so a failed model still replaces any earlier matrix.
        /// </summary>
        private static void SetErrorMatrixResult(CalculationResult result, string error)
        {
            var empty = new List<string>();
            result.MatrixResult = new MatrixResult(new Matrix(0, 0), true, empty, empty, error);
        }
        /// <summary>
        /// Appends the full report for one model: the heading, the dependent's description, the
        /// sample range, counts and fit statistics, a coefficient table, and a legend naming each
        /// regressor. It returns the legend, whose entries follow the coefficient order.
        /// </summary>
        private static string[] SetCalculatedReportResult(CalculationResult result, int columns, int observationCount, int degreesOfFreedom, RegressionCalculationContainer calculations, double standardErrorOfForecasts, Vector betas, Vector standardErrors, RegressionInputData input, SeriesIntersection seriesIntersection, string reportName, List<Report.ReportRow> rows, bool noIntercept)
        {
            if (rows.Count > 0)
            {
                var emptyRow = MakeReportRow(columns);
                rows.Add(emptyRow);
            }

            // The sample range in the report is the intersection actually used for fitting, not
            // the configured calculation range.
            var startDate = seriesIntersection.StartDateString;
            var endDate = seriesIntersection.EndDateString;

            rows.Add(MakeReportRow(columns, new StaticTextCell(reportName, null, ReportCellStyle.Heading1)));

            input.Dependent.MetaAttributes.TryGetFirstValue("AnalysesDescription", out string dependentName);
            // The heading joins, where present, the list description, the dependent's description
            // and its AnalysesDescription meta value.
            var dependentDescription = (input.Lists.ListFromListId(input.Dependent.ListId)?.Description).JoinNotEmptyWithComma(input.Dependent.Description).JoinNotEmptyWithComma(dependentName);
            rows.Add(MakeReportRow(columns, new StaticTextCell(dependentDescription, null, ReportCellStyle.Heading2) { SpanSubsequentCells = true }));

            rows.Add(MakeReportRow(columns,
                                   new StaticTextCell("Estimation sample range", null, ReportCellStyle.Heading2),
                                   new StaticTextCell(startDate, null),
                                   new StaticTextCell(endDate, null)));

            rows.Add(MakeReportRow(columns,
                                   new StaticTextCell("Observations", null, ReportCellStyle.Heading2),
                                   new StaticValueCell(observationCount, "#", null)));

            rows.Add(MakeReportRow(columns,
                                   new StaticTextCell("Degrees of freedom", null, ReportCellStyle.Heading2),
                                   new StaticValueCell(degreesOfFreedom, "#", null)));

            rows.Add(MakeReportRow(columns,
                                   new StaticTextCell(noIntercept ? "R2 (no intercept)" : "R2", null, ReportCellStyle.Heading2),
                                   new StaticValueCell(calculations.R2, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.R2, 10))));

            rows.Add(MakeReportRow(columns,
                                   new StaticTextCell(noIntercept ? "Adjusted R2 (no intercept)" : "Adjusted R2", null, ReportCellStyle.Heading2),
                                   new StaticValueCell(calculations.AdjustedR2, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.AdjustedR2, 10))));

            rows.Add(MakeReportRow(columns,
                                   new StaticTextCell("F", null, ReportCellStyle.Heading2),
                                   new StaticValueCell(calculations.F, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.F, 10))));

            rows.Add(MakeReportRow(columns,
                                   new StaticTextCell("P-value (F)", null, ReportCellStyle.Heading2),
                                   new StaticValueCell(calculations.P, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.P, 10))));

            rows.Add(MakeReportRow(columns,
                                   new StaticTextCell("Sum of squared errors", null, ReportCellStyle.Heading2),
                                   new StaticValueCell(calculations.SumOfSquaredErrors, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.SumOfSquaredErrors, 10))));

            rows.Add(MakeReportRow(columns,
                                   new StaticTextCell("Standard error of regression", null, ReportCellStyle.Heading2),
                                   new StaticValueCell(calculations.StandardError, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.StandardError, 10))));

            // The forecast error row appears only when forecasts could be paired with actuals.
            if (!double.IsNaN(standardErrorOfForecasts))
            {
                rows.Add(MakeReportRow(columns,
                                       new StaticTextCell("Standard error of forecasts", null, ReportCellStyle.Heading2),
                                       new StaticValueCell(standardErrorOfForecasts, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, standardErrorOfForecasts, 10))));
            }

            rows.Add(MakeReportRow(columns,
                                   new StaticTextCell("Durbin-Watson", null, ReportCellStyle.Heading2),
                                   new StaticValueCell(calculations.DurbinWatson, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.DurbinWatson, 10))));

            rows.Add(MakeReportRow(columns,
                                   new StaticTextCell("AIC", null, ReportCellStyle.Heading2),
                                   new StaticValueCell(calculations.Aic, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.Aic, 10))));

            rows.Add(MakeReportRow(columns,
                                   new StaticTextCell("HQ", null, ReportCellStyle.Heading2),
                                   new StaticValueCell(calculations.HQ, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.HQ, 10))));


            rows.Add(MakeReportRow(columns,
                                   new StaticTextCell("Schwarz", null, ReportCellStyle.Heading2),
                                   new StaticValueCell(calculations.Schwarz, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.Schwarz, 10))));

            rows.Add(MakeReportRow(columns));

            // The coefficient table has an empty label cell and four headers, which fills the five
            // columns every caller passes.
            rows.Add(MakeReportRow(columns, StaticTextCell.Empty, new StaticTextCell("Coefficient", null, ReportCellStyle.Heading2),
                                            new StaticTextCell("Standard error", null, ReportCellStyle.Heading2),
                                            new StaticTextCell("t", null, ReportCellStyle.Heading2),
                                            new StaticTextCell("P-value", null, ReportCellStyle.Heading2)));

            // Row labels follow the coefficient order: "intercept" first unless suppressed, then
            // x1, x2, and so on, written as diff(xN) for differenced regressors.
            var dependent = new List<string>();
            if (!noIntercept)
            {
                dependent.Add("intercept");
            }

            for (int i = 0; i < input.Independents.Count; ++i)
            {
                var diff = input.CalculateDiffOnChannel(input.Independents[i].Id);
                dependent.Add(diff ? "diff(x" + (i + 1) + ")" : "x" + (i + 1));
            }

            // t is the coefficient over its standard error. The right tail of F(1, df) at t
            // squared equals the two-sided t-test p-value, so t = 2 with 16 degrees of freedom
            // gives about 0.063.
            for (int i = 0; i < dependent.Count; ++i)
            {
                var t = betas[i] / standardErrors[i];
                var p = Distributions.FDistributionRight(1, degreesOfFreedom, t * t);
                rows.Add(MakeReportRow(columns,
                                    new StaticTextCell(dependent[i], null, ReportCellStyle.Heading2),
                                    new StaticValueCell(betas[i], "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, betas[i], 10)),
                                    new StaticValueCell(standardErrors[i], "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, standardErrors[i], 10)),
                                    new StaticValueCell(t, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, t, 10)),
                                    new StaticValueCell(p, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, p, 10))));
            }

            rows.Add(MakeReportRow(columns));
            rows.Add(MakeReportRow(columns, new StaticTextCell("Legend", null, ReportCellStyle.Heading2)));

            // Legend entries line up with the coefficients. Without an intercept there is one per
            // independent; otherwise the first entry is the dependent's name with "intercept" in
            // square brackets.
            var legend = new List<string>();
            if (noIntercept)
            {
                for (int i = 0; i < input.Independents.Count; ++i)
                {
                    var independent = input.Independents[i];
                    var name = (input.Lists.ListFromListId(independent.ListId)?.Description).JoinNotEmptyWithComma(independent.Description);
                    legend.Add(name);
                    rows.Add(MakeReportRow(columns, new StaticTextCell(dependent[i], null, ReportCellStyle.Heading2), new StaticTextCell(name, null) { SpanSubsequentCells = true }));
                }
            }
            else
            {
                var depName = (input.Lists.ListFromListId(input.Dependent.ListId)?.Description).JoinNotEmptyWithComma(input.Dependent.Description);
                legend.Add(depName.AppendWithSquareBrackets("intercept"));
                for (int i = 1; i <= input.Independents.Count; ++i)
                {
                    var independent = input.Independents[i - 1];
                    var name = (input.Lists.ListFromListId(independent.ListId)?.Description).JoinNotEmptyWithComma(independent.Description);
                    legend.Add(name);
                    rows.Add(MakeReportRow(columns, new StaticTextCell(dependent[i], null, ReportCellStyle.Heading2), new StaticTextCell(name, null) { SpanSubsequentCells = true }));
                }
            }

            // Sets the result's report to this model's rows so far. DoCalculate later replaces it
            // with the merged report.
            result.ReportGridData = new ReportGridData(columns, rows);
            return legend.ToArray();
        }

        /// <summary>
        /// Pads the given cells with empty cells up to the column count. More cells than columns
        /// throws, so every row has exactly the same width.
        /// </summary>
        private static ReportRow MakeReportRow(int columns, params Cell[] cells)
        {
            if (columns - cells.Length < 0)
            {
                throw new ArgumentException("You can't have more cells than columns!");
            }
            var realCells = new List<IReportCell>(cells);
            for (int i = 0; i < columns - cells.Length; ++i)
            {
                realCells.Add(StaticTextCell.Empty);
            }
            return new(realCells);
        }

        /// <summary>
        /// Shifts every estimate by standardError times factor, upward or downward, giving flat
        /// bands of constant width around the estimates. NaN estimates stay NaN.
        /// </summary>
        internal static Vector CalculateStdDev(Vector estimation, double standardError, double factor, bool doUpper)
        {
            var toCalc = standardError * factor * (doUpper ? 1d : -1d);
            var resultAsDouble = new double[estimation.Count];
            for (int i = 0; i < resultAsDouble.Length; ++i)
            {
                resultAsDouble[i] = estimation[i] + toCalc;
            }
            return new Vector(resultAsDouble);
        }

        /// <summary>
        /// Half-widths of the forecast confidence band with an intercept. For each forecast step i
        /// a regressor vector is built with 1 for the intercept and the independents' forecast
        /// values. The half-width is quantile times standard error times the square root of 1 plus
        /// that vector's quadratic form with the covariance matrix.
        /// </summary>
        private static Vector CalculateForecastConfidenceDiffVector(PartialVector[] forecastVector, int forecasts, double confidenceProbability, int degreesOfFreedom, double standardError, Matrix covarianceMatrix)
        {
            var confidenceVector = new double[forecasts];
            var temporaryVector = new Vector(new double[forecastVector.Length]);
            // The square root of an F(1, df) quantile equals the matching two-sided t quantile.
            // confidenceProbability is in percent, so 95 passes 0.05.
            var predictionInterval = Math.Sqrt(Distributions.FDistributionInverse(1.0, degreesOfFreedom, 1.0 - (confidenceProbability / 100.0)));

            for (int i = 0; i < confidenceVector.Length; ++i)
            {
                for (int r = 0; r < temporaryVector.Count; ++r)
                {
                    if (r == 0)
                    {
                        temporaryVector[r] = 1d;
                    }
                    else
                    {
                        // Slot r of the forecast vectors holds independent r. The vector has one
                        // entry per intercept and independent, matching the matrix built with an
                        // intercept.
                        temporaryVector[r] = ((Vector)forecastVector[r])[i];
                    }
                }
                var confidence = predictionInterval * standardError * Math.Sqrt(1.0 + covarianceMatrix.LeftRightMultiply(temporaryVector));
                confidenceVector[i] = confidence;
            }

            return new Vector(confidenceVector);
        }

        /// <summary>
        /// Same as the intercept version, but the regressor vector has no leading 1 and is one
        /// entry shorter, matching the matrix built without an intercept.
        /// </summary>
        private static Vector CalculateForecastConfidenceDiffVectorNoIntercept(PartialVector[] forecastVector, int forecasts, double confidenceProbability, int degreesOfFreedom, double standardError, Matrix covarianceMatrix)
        {
            var confidenceVector = new double[forecasts];
            var temporaryVector = new Vector(new double[forecastVector.Length - 1]);
            var predictionInterval = Math.Sqrt(Distributions.FDistributionInverse(1.0, degreesOfFreedom, 1.0 - (confidenceProbability / 100.0)));

            for (int i = 0; i < confidenceVector.Length; ++i)
            {
                for (int r = 0; r < temporaryVector.Count; ++r)
                {
                    // Slot 0 is skipped, so entry r takes independent r + 1.
                    temporaryVector[r] = ((Vector)forecastVector[r + 1])[i];
                }
                var confidence = predictionInterval * standardError * Math.Sqrt(1.0 + covarianceMatrix.LeftRightMultiply(temporaryVector));
                confidenceVector[i] = confidence;
            }

            return new Vector(confidenceVector);
        }

        /// <summary>
        /// Creates the meta attribute collection for the given channel
        /// containing a description, and gets meta attributes from related channel if possible.
        /// Returns null when no description or no related meta attributes are available.
        /// </summary>
        /// <returns>The channel meta attributes.</returns>
        /// <param name="analysisDescription">Description to add to the description meta attribute.</param>
        /// <param name="metaAttributes">Meta attributes from related channel.</param>
        internal static MetaAttributeCollection CreateChannelMetaAttributes(string analysisDescription, MetaAttributeCollection metaAttributes)
        {
            return CreateChannelMetaAttributes(analysisDescription, metaAttributes, null, null, null);
        }

        /// <summary>
        /// Creates the meta attribute collection for the given channel
        /// containing a description, and gets meta attributes from related channel if possible.
        /// Returns null when no description or no related meta attributes are available.
        /// </summary>
        /// <returns>The channel meta attributes.</returns>
        /// <param name="analysisDescription">Description to add to the description meta attribute.</param>
        /// <param name="metaAttributes">Meta attributes from related channel.</param>
        internal static MetaAttributeCollection CreateChannelMetaAttributes(string analysisDescription, MetaAttributeCollection metaAttributes, string groupHint, GraphGroupType? typeHint, int? sortOrderHint)
        {
            // A null return is what callers treat as a missing dependent; they store "There is no
            // dependent series" on the channel.
            if (string.IsNullOrEmpty(analysisDescription) || metaAttributes == null)
            {
                return null;
            }

            // Starts from a copy of the related channel's attributes, so the related channel's own
            // collection is not changed.
            var result = new MetaAttributeCollection(metaAttributes, false);
            if (!string.IsNullOrEmpty(analysisDescription))
            {
                string descriptionMetaValue;
                // An existing AnalysesDescription gets the new text appended: "Price" with "Lag 2"
                // becomes "Price, Lag 2".
                if (metaAttributes.TryGetFirstValue("AnalysesDescription", out descriptionMetaValue))
                {
                    descriptionMetaValue = descriptionMetaValue + ", " + analysisDescription;
                }
                else
                {
                    descriptionMetaValue = analysisDescription;
                }
                result.Add("AnalysesDescription", descriptionMetaValue);
            }
            // The graph hints are added only when given. The two-argument overload passes none.
            if (groupHint != null)
            {
                result.Add("CalendarGraphHintGroup", groupHint);
            }
            if (typeHint.HasValue)
            {
                result.Add("CalendarGraphHintType", GraphGroupTypeHelper.GraphGroupTypeToString(typeHint.Value));
            }
            if (sortOrderHint.HasValue)
            {
                result.Add("CalendarGraphHintSortOrder", sortOrderHint.Value);
            }
            // Read-only, so channels sharing this collection cannot change it later.
            result.MakeReadOnly();
            return result;
        }

        /// <summary>
        /// Gives each pass-through copy either the input channel's series moved onto the common
        /// calendar, or the input channel's error. Nothing is done for channels that are not in
        /// PassThroughChannels.
        /// </summary>
        internal static void SetSeriesOrErrorValuesOnNonIncludedChannels(SeriesCalendar newCalendar, RegressionAnalysisState state, CalculationResult inputData)
        {
            foreach (var channelCalculationResult in inputData.TimeSeries.ChannelCalculationResults)
            {
                if (state.PassThroughChannels.TryGetValue(channelCalculationResult.Id, out var copiedChannel))
                {
                    // With no common calendar, the first pass-through channel that has a series
                    // supplies the calendar, and every later channel in this call reuses it.
                    if (newCalendar is null && channelCalculationResult.Series is not null)
                    {
                        newCalendar = channelCalculationResult.Series.Calendar;
                    }
                    // The copy keeps the input's observations and meta attributes; only the
                    // calendar may differ.
                    if (string.IsNullOrEmpty(channelCalculationResult.ErrorMessage))
                    {
                        copiedChannel.Series = new(channelCalculationResult.Series.Name, channelCalculationResult.Series.PrimaryName,
                            channelCalculationResult.Series.Observations, newCalendar, channelCalculationResult.Series.MetaAttributes);
                    }
                    else
                    {
                        copiedChannel.ErrorMessage = channelCalculationResult.ErrorMessage;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the input data of every model in three passes. It collects each model's series
        /// while growing one shared range, derives a common calendar from all models, then creates
        /// forecast series on that calendar and validates each model. The calendar comes back null
        /// when no model is valid.
        /// </summary>
        private static List<RegressionInputData> GetInputDataForAllModels(IEnumerable<InternalChannelSettings> internalChannels, RegressionAnalysisState state, RegressionProperties commonProperties, out SeriesCalendar commonCalendar)
        {
            var result = new List<RegressionInputData>();

            // The range is passed by ref to each model in turn, so it grows across all models
            // before the calendar is derived from it.
            RequiredRegressionCalendarRange seriesRange = default;
            // step 1: parse everything collected from the input objects and determine the corect input series for each model
            foreach (var model in commonProperties.Models.RegressionModels)
            {
                // Output copies register their ranges only if the output flags ask for them, and
                // severalModels controls the model-name suffixes.
                var data = GetInputDataForModel(internalChannels, state, model, commonProperties.OutputDependentSeries, commonProperties.OutputIndependentSeries, commonProperties.Models.RegressionModels.Count > 1, ref seriesRange);

                // validate each model separately for dependent/independent/calculation range concerns
                data.ValidateCalculationRange();

                result.Add(data);
            }
            // step 2: determine the calendar wrt. full intersection of the series for all models
            commonCalendar = RegressionCalendarHelper.GetRegressionCalendar(result, commonProperties.OutputDependentSeries, seriesRange.StartIndex, seriesRange.EndIndex);
            var isAnyResultValid = false;

            // Last step: forecasts, and compute each result's validity
            foreach (var data in result)
            {
                // create all of the associated series for the forecast ones
                CreateForecastSeries(commonCalendar, data);

                // validation wrt. this
                data.Validate(data.Model.DoForecasts && data.Model.DoDynamicForecasts,
                    data.Model.ForecastEndTime); // make sure that we are covered by the forecasts that we need

                // Validation follows CreateForecastSeries, so it sees the series on the common
                // calendar and checks that dynamic forecasts reach ForecastEndTime.
                isAnyResultValid |= data.IsValid;
            }

            // weird failsafe potential case
            if (!isAnyResultValid)
            {
                // With no valid model there is no calendar. Callers then fall back to each
                // channel's own calendar for pass-through copies.
                commonCalendar = null;
            }

            return result;
        }

        /// <summary>
        /// Assembles one model's regression input from the channels chosen as inputs in announce.
        /// It sets the dependent, adds lagged or plain independents or error placeholders, records
        /// diff methods, and widens the shared range with every series that will be output.
        /// </summary>
        internal static RegressionInputData GetInputDataForModel(IEnumerable<InternalChannelSettings> internalChannels,
            RegressionAnalysisState state, RegressionModelDefinition model, bool outputDependentSeries,
            bool outputIndependentSeries, bool severalModels, ref RequiredRegressionCalendarRange range)
        {
            var data = new RegressionInputData(model, severalModels);

            string modelDescription = string.Empty;
            if (data.HasSeveralModels)
            {
                modelDescription = ", " + model.ModelName;
            }

            foreach (var channelSetting in internalChannels)
            {
                // Only channels that some model includes reach this block. A channel included
                // elsewhere but not in this model is skipped by the next check.
                if (state.ActualInputChannelSettings.ContainsKey(channelSetting.Id))
                {
                    var seriesDef = model.SeriesDefinitions.Definitions.FirstOrDefault(
                        a => a.ChannelId == channelSetting.Id);
                    // Assumes this model has a definition for every input channel; SetupListData
                    // gives each model one per valid channel.
                    if (!seriesDef.IncludeInRegressionCalculation)
                    {
                        continue;
                    }

                    // check the channel
                    var range2 = new RegressionLagRange();
                    string lagRangeSpecification;
                    // The dependent uses its own lag specification. Its range is registered only
                    // when dependents are output.
                    if (seriesDef.IsDependentSeries)
                    {
                        data.NumberOfDependents++;
                        data.Dependent = channelSetting.ParentCalculationResult;
                        if (outputDependentSeries)
                        {
                            var series = data.Dependent.Series;
                            if (series is not null)
                            {
                                range.RegisterRange(series.Observations);
                            }
                        }

                        lagRangeSpecification = seriesDef.DependentLagRangeSpecification;
                    }
                    else
                    {
                        lagRangeSpecification = seriesDef.LagRangeSpecification;
                    }

                    // A channel with an input error is added with no observations, so its error
                    // reaches the user through the model's input data.
                    if (!string.IsNullOrEmpty(channelSetting.ParentCalculationResult.ErrorMessage))
                    {
                        // Pass this as such to the user.
                        data.AddIndependent(channelSetting.ParentCalculationResult, null, false, seriesDef.DiffMethod);
                        continue;
                    }

                    // Update from the user specified values
                    range2.UpdateFromSpecificationText(lagRangeSpecification);
                    // An empty specification is always invalid, and for the dependent so is a
                    // range starting below zero. Either adds a placeholder channel carrying "Lag
                    // range is invalid" in place of the series.
                    if (String.IsNullOrEmpty(lagRangeSpecification) || seriesDef.IsDependentSeries && range2.From < 0)
                    {
                        var id = channelSetting.ParentCalculationResult.Id;
                        var name = channelSetting.ParentCalculationResult.Description;
                        var metaAttributes = channelSetting.ParentCalculationResult.MetaAttributes;

                        // what would this mean anyway for lag 0 for the dependent variable? nonsensical
                        var result = new ChannelCalculationResult(id, id, name, metaAttributes, false, null)
                        { ErrorMessage = "Lag range is invalid for channel " + name };

                        data.AddIndependent(result, null, false, RegressionDiffCalculationMethod.None);
                        continue;
                    }

                    // With lags, each lag becomes its own regressor. Without lags an independent
                    // is used as is, and the dependent adds nothing further here.
                    if (range2.HasLags)
                    {
                        var series = channelSetting.ParentCalculationResult.Series.Observations;

                        var metaAttributes = channelSetting.ParentCalculationResult.MetaAttributes;
                        foreach (var lag in range2.Lags)
                        {
                            // Lag 0 of the dependent would be the dependent itself, so it is
                            // skipped. Other dependent lags are added as regressors with the
                            // dependent flag set.
                            if (seriesDef.IsDependentSeries && lag == 0)
                            {
                                continue;
                            }
                            // Moving the start index forward by the lag shifts the values later in
                            // time. Observations starting at 10 with lag 2 start at 12, so at each
                            // date the value from two periods earlier is used.
                            var laggedSeries = new ObservationValueCollection(series, series.StartIndex + lag);
                            // Every lagged regressor gets a fresh channel id, because several lags
                            // of one channel must stay distinct.
                            var laggedChannelId = Manuscript.CreateChannelId();
                            var desc = "Lag " + lag + modelDescription;
                            var laggedMetaAttributes = CreateChannelMetaAttributes(desc, metaAttributes);
                            var laggedDescription = channelSetting.ParentCalculationResult.Description + ", " + desc;
                            var laggedResult = new ChannelCalculationResult(laggedChannelId, laggedChannelId, laggedDescription, laggedMetaAttributes, false, null);
                            if (outputIndependentSeries)
                            {
                                var laggedSeriesOnSibling = laggedResult.Series;
                                if (laggedSeriesOnSibling is not null)
                                {
                                    range.RegisterRange(laggedSeriesOnSibling.Observations);
                                }
                            }
                            // The lagged observations are passed separately from the result
                            // channel. CreateForecastSeries later builds the channel's series from
                            // them on the common calendar.
                            data.AddIndependent(laggedResult, laggedSeries, seriesDef.IsDependentSeries, seriesDef.DiffMethod);
                        }
                    }
                    else
                    {
                        if (!seriesDef.IsDependentSeries)
                        {
                            var copiedChannel = new ChannelCalculationResult(channelSetting.ParentCalculationResult);
                            if (outputIndependentSeries)
                            {
                                var series = copiedChannel.Series;
                                if (series is not null)
                                {
                                    range.RegisterRange(series.Observations);
                                }
                            }
                            // Plain independents are added as a copy of the channel with their raw
                            // observations and diff method None. The channel's own diff method is
                            // recorded just below.
                            data.AddIndependent(copiedChannel, channelSetting.ParentCalculationResult.Series.Observations, false, RegressionDiffCalculationMethod.None);
                        }
                    }
                    // The diff method is recorded by the original channel id, and
                    // CalculateRegression reads it back through CalculateDiffOnChannel and
                    // GetDiffCalculationMethod.
                    if (seriesDef.DiffMethod != RegressionDiffCalculationMethod.None)
                    {
                        data.AddDifferentialChannelId(channelSetting.Id, seriesDef.DiffMethod);
                    }
                }



                // Pass-through channels also widen the range, so the common calendar covers every
                // series the analysis outputs.
                if (state.PassThroughChannels.ContainsKey(channelSetting.Id))
                {
                    // previously copied because either input series wasn't a valid one or the channel was not
                    // used as an independent variable (even if it is passed through for the sake of output)
                    var series = channelSetting.ParentCalculationResult.Series;
                    if (series is not null)
                    {
                        range.RegisterRange(series.Observations);
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Moves one model's independents and dependent onto the common calendar. It does nothing
        /// when the calendar is null or the dependent has no series.
        /// </summary>
        internal static void CreateForecastSeries(SeriesCalendar commonCalendar, RegressionInputData data)
        {
            if (commonCalendar == null)
            {
                return;
            }

            if (data.Dependent?.Series != null)
            {
                // Only independents without errors get a series. Each one is built from the
                // observations stored for it in ObservationsTable.
                foreach (var channel in data.Independents.Where(x => string.IsNullOrEmpty(x.ErrorMessage)))
                {
                    var independentSeries = data.ObservationsTable[channel.Id];
                    var series = new Series(channel.Id, null, independentSeries, commonCalendar, channel.MetaAttributes);
                    channel.Series = series;
                }

                // use the full definition always, since we will need the forecasts!
                var originalDependent = data.Dependent.Series;
                // The dependent is replaced by a copy carrying a series on the common calendar.
                // The input channel stays on its own calendar while the model works on the shared
                // one.
                data.Dependent = new ChannelCalculationResult(data.Dependent)
                {
                    Series = new Series(originalDependent.Name, originalDependent.PrimaryName,
                   originalDependent.Observations, commonCalendar, originalDependent.MetaAttributes),
                };
            }
        }

        /// <summary>
        /// Shared by every DoCalculate call; it runs at most as many models at once as there are
        /// processors.
        /// </summary>
        private static readonly ParallelOptions ProcessorCountParallelism = new ParallelOptions() { MaxDegreeOfParallelism = Environment.ProcessorCount };
    }
}
