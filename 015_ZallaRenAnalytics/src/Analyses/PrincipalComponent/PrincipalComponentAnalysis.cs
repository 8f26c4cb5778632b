/*
 * Runs a principal component analysis over selected time series in two passes that share state
 * through the result's InternalSettings. DoAnnounce clears the result and decides which input
 * channels each configured model uses. It then creates empty component, eigenvalue and
 * cumulative-proportion channels for each model, plus a components list unless the properties are
 * legacy, and records them in a CalculationData object. Channels used by no model, and every
 * channel when NoUsedSeriesPassThrough is off, are copied through. DoCalculate reloads the same
 * properties, solves each model, fills the prepared channels by model ChannelId and position, and
 * builds an eigenvector matrix for the primary model. DoAnnounce must run first, because
 * DoCalculate does nothing unless InternalSettings holds a CalculationData whose ShouldCalculate
 * flag is still set, and it clears that flag when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Numerics;
using ZallaRen.Communication.Entity;
using ZallaRen.Numerical;
using PrincipalComponentChannelProperties = ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentChannelProperties;

namespace ZallaRen.Analytics.Analyses.PrincipalComponent;

/// <summary>
/// Implements IAnalysis; AnalysisInformation returns the shared static description declared below.
/// </summary>
public class PrincipalComponentAnalysis : IAnalysis
{
    /// <summary>
    /// Reads the stored property records into PrincipalComponentProperties and per-channel
    /// properties in both passes.
    /// </summary>
    private readonly IConverter m_converter;
    private readonly IEntityDefinitionCollectionSource m_definitionCollectionSource;
    /// <summary>
    /// Produces common and unique titles from series metadata, used for model titles and for the
    /// labels of the eigenvector matrix.
    /// </summary>
    private readonly ITitleGenerator m_titleGenerator;

    public PrincipalComponentAnalysis(
        IConverter converter,
        UsageStatistics.IUsageCounter counter,
        IEntityDefinitionCollectionSource definitionCollectionSource,
        ITitleGenerator titleGenerator)
    {
        m_titleGenerator = titleGenerator;

        m_converter = converter;
        m_definitionCollectionSource = definitionCollectionSource;

        // The counter is only used here to record that an instance was created; it is not kept.
        counter.Increment("Framework.Analysis.PrincipalComponentAnalysis");
    }

    public IAnalysisInformation AnalysisInformation => PrincipalComponentAnalysisInformation;

    public bool NeedDataForAnnouncement => false;

    /// <summary>
    /// Per-result state handed from DoAnnounce to DoCalculate through result.InternalSettings;
    /// every channel map is keyed by a model's ChannelId, so both passes must load models with the
    /// same ChannelIds for the lookups to hit.
    /// </summary>
    private sealed class CalculationData : IPcaTitleResultInternalSettings
    {
        /// <summary>
        /// Starts true so the first DoCalculate after an announce runs; DoCalculate sets it false,
        /// so later calls skip until DoAnnounce replaces this object.
        /// </summary>
        public bool ShouldCalculate { get; set; } = true;

        /// <summary>
        /// Copies of input channels that appear unchanged in the output; DoCalculate refreshes
        /// their Series and ErrorMessage from the current input by id.
        /// </summary>
        public List<ChannelCalculationResult> PassThroughChannels { get; } = new();
        /// <summary>
        /// Metadata of every channel a model uses, including channels with errors, keyed by model
        /// ChannelId; DoCalculate propagates calculated attributes from it onto the outputs.
        /// </summary>
        public Dictionary<string, List<MetaAttributeCollection>> ModelInputMeta = new();

        private readonly Dictionary<string, string> m_modelTitles = new();

        /// <summary>
        /// Returns an empty string rather than null for a null id or for a model without a stored
        /// title.
        /// </summary>
        public string GetModelTitle(string modelId)
        {
            return modelId != null && m_modelTitles.TryGetValue(modelId, out string title) ? title : string.Empty;
        }

        private readonly Dictionary<string, List<ChannelCalculationResult>> m_componentChannels = new();

        /// <summary>
        /// Appends in creation order; DoCalculate assigns projected components to this list by
        /// position, so the order must match the projection order.
        /// </summary>
        public void AddComponentChannel(PrincipalComponentModel model, ChannelCalculationResult outputChannel)
        {
            if (!m_componentChannels.TryGetValue(model.ChannelId, out var list))
            {
                m_componentChannels.Add(model.ChannelId, list = new List<ChannelCalculationResult>());
            }

            list.Add(outputChannel);
        }

        public bool TryGetComponentChannels(string modelId, out List<ChannelCalculationResult> channels)
        {
            return m_componentChannels.TryGetValue(modelId, out channels);
        }

        private readonly Dictionary<string, ChannelCalculationResult> m_eigenChannel = new();

        /// <summary>
        /// Each model keeps one eigenvalue channel; a second call for the same model replaces the
        /// first.
        /// </summary>
        public void AddEigen(PrincipalComponentModel model, ChannelCalculationResult eigen)
        {
            m_eigenChannel[model.ChannelId] = eigen;
        }

        public bool TryGetEigenChannel(string modelId, out ChannelCalculationResult eigen)
        {
            return m_eigenChannel.TryGetValue(modelId, out eigen);
        }

        private readonly Dictionary<string, ChannelCalculationResult> m_proportionChannel = new();

        /// <summary>
        /// Each model keeps one cumulative-proportion channel; a second call for the same model
        /// replaces the first.
        /// </summary>
        public void AddCumulativeProportion(PrincipalComponentModel model, ChannelCalculationResult eigen)
        {
            m_proportionChannel[model.ChannelId] = eigen;
        }

        public bool TryGetCumulativeProportionChannel(string modelId, out ChannelCalculationResult eigen)
        {
            return m_proportionChannel.TryGetValue(modelId, out eigen);
        }

        /// <summary>
        /// Stores the common title of the model's error-free inputs, read back through
        /// GetModelTitle.
        /// </summary>
        public void AddDefaultOutputNameForModel(string metaKey, string titleResultCommonTitle)
        {
            m_modelTitles[metaKey] = titleResultCommonTitle;
        }
    }

    /// <summary>
    /// One static description object shared by every instance.
    /// </summary>
    public static PrincipalComponentAnalysisInformation PrincipalComponentAnalysisInformation { get; }
        = new PrincipalComponentAnalysisInformation();

    public async System.Threading.Tasks.Task<bool> DoAnnounce(ICalculationCoordinator coordinator,
                                                              object taskId,
                                                              AnalysisProperties analysisProperties,
                                                              CalculationResult inputData,
                                                              CalculationResult result)
    {
        // When no input series changed, the result is left untouched; if a completed DoCalculate
        // already cleared ShouldCalculate on its CalculationData, the next DoCalculate skips as
        // well.
        if (!AnalysisHelper.HasSomeTimeSeriesChanged(analysisProperties, inputData, result))
        {
            return true;
        }

        // Clearing first and then installing a fresh CalculationData makes every channel created
        // below new and lets DoCalculate start with ShouldCalculate set.
        result.ClearAll();

        var data = new CalculationData();

        result.InternalSettings = data;

        result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

        // Stores settings for the input lists; ordinal lists are excluded by the predicate.
        AnalysisHelper.StoreListsAsInternalSettings<PrincipalComponentChannelProperties>(
            m_converter,
            inputData,
            analysisProperties,
            result,
            list => !list.IsOrdinal);

        var commonProperties = new PrincipalComponentProperties();

        analysisProperties.LoadRecord(commonProperties, m_converter);

        // With no configured model, a default one is added whose ChannelId is the analysis id;
        // DoCalculate repeats this step so both passes use the same key.
        if (commonProperties.Models.Models.Count == 0)
        {
            commonProperties.Models.Models.Add(new PrincipalComponentModel { ChannelId = analysisProperties.Id.ToString() });
        }

        var usedChannels = new Dictionary<string /*modelId*/, List<ChannelCalculationResult>>();

        var models = commonProperties.Models.Models;

        var inputChannelMeta = new Dictionary<string, List<MetaAttributeCollection>>(); // Key is channel id of model

        // Each input channel is tested against every model; a channel may feed several models and
        // is recorded once per model.
        foreach (var channel in inputData.TimeSeries.ChannelCalculationResults)
        {
            // Returning false reports cancellation; the result has already been cleared and is
            // left partly filled.
            if (coordinator.CancellationPending)
            {
                return false;
            }

            AnalysisHelper.LoadChannelPropertiesAndStoreSettings<PrincipalComponentChannelProperties>(
                m_converter, result, analysisProperties, channel);

            // A channel is passed through unless some model uses it and NoUsedSeriesPassThrough is
            // set.
            bool includeInOutput = true;

            foreach (var model in models)
            {
                if (IsChannelIncludedInModel(commonProperties, model, channel.Id, channel.ListId))
                {
                    if (!usedChannels.TryGetValue(model.ChannelId, out var modelChannels))
                    {
                        modelChannels = new List<ChannelCalculationResult>();
                        usedChannels.Add(model.ChannelId, modelChannels);
                    }

                    // Channels carrying an error still count as used below, but their metadata is
                    // left out of the title and metadata maps.
                    if (string.IsNullOrEmpty(channel.ErrorMessage))
                    {
                        if (!inputChannelMeta.TryGetValue(model.ChannelId, out var metas))
                        {
                            metas = new List<MetaAttributeCollection>();
                            inputChannelMeta.Add(model.ChannelId, metas);
                        }

                        metas.Add(channel.MetaAttributes);
                    }

                    modelChannels.Add(channel);

                    if (commonProperties.NoUsedSeriesPassThrough)
                    {
                        includeInOutput = false;
                    }
                }
            }

            if (includeInOutput)
            {
                // The copy stored here gets its Series from the input channel with the same id in
                // DoCalculate.
                var passThroughChannel = new ChannelCalculationResult(channel);
                result.TimeSeries.StoreChannelCalculationResult(passThroughChannel);
                data.PassThroughChannels.Add(passThroughChannel);
            }
        }

        // Input lists are carried over to the result for the pass-through channels.
        inputData.CopyPassThroughLists(result, data.PassThroughChannels);

        // One title request is made for each model that has at least one error-free input channel.
        foreach ((string metaKey, var metaDataList) in inputChannelMeta)
        {
            var commonAndUniqueTitles = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities(
                WellKnownEntityTypeNames.TimeSeries,
                metaDataList,
                null,
                EmptyTitleTreatment.Accept,
                System.Threading.CancellationToken.None).ConfigureAwait(false);

            data.AddDefaultOutputNameForModel(metaKey, commonAndUniqueTitles.CommonTitle);
        }

        // Models that use no input channel get no output channels, so SetErrorOnModelChannels
        // later finds nothing to mark for them.
        foreach (var model in models)
        {
            if (usedChannels.TryGetValue(model.ChannelId, out var channels))
            {
                string prefix = string.Empty;

                // The model name is appended to the eigenvalue and proportion titles only when
                // several models share the result, which keeps their names apart.
                if (models.Count > 1)
                {
                    prefix = ", " + model.Name;
                }

                var modelInputMeta = channels
                                     .Select(a => a.MetaAttributes)
                                     .ToArray();

                // Unlike modelInputMeta, this list is kept in CalculationData for DoCalculate.
                data.ModelInputMeta.Add(model.ChannelId, channels.Select(c => c.MetaAttributes).ToList());

                string name = model.OutputSeriesDescription;

                if (string.IsNullOrEmpty(name))
                {
                    if (modelInputMeta.Any(m => m == null))
                    {
                        name = "Component ";
                    }
                    else
                    {
                        string commonTitle = (await m_titleGenerator.GetCommonAndUniqueTitlesForEntities(
                                           WellKnownEntityTypeNames.TimeSeries,
                                           modelInputMeta,
                                           null,
                                           EmptyTitleTreatment.Accept,
                                           System.Threading.CancellationToken.None).ConfigureAwait(false))
                                     .CommonTitle;

                        if (string.IsNullOrEmpty(commonTitle))
                        {
                            name = "Component ";
                        }
                        else
                        {
                            name = commonTitle + ", component ";
                        }
                    }
                }
                else
                {
                    name += ", component ";
                }

                // Attributes shared by all inputs of the model become the parent of each output
                // channel's metadata.
                var commonMeta = MetaAttributeCollectionUtilities
                                 .IntersectAttributesForCalculatedSeries(modelInputMeta, m_definitionCollectionSource)
                                 .MakeReadOnly();

                int count, first;

                // Output names are component numbers counted from first. For example, 5 used
                // channels with Smallest and NumberOfComponent 2 give count 2 and first 5 - 2 + 1
                // = 4, so the names are "4" and "5"; Greatest gives "1" and "2".
                if (model.ComponentDirection == ComponentDirection.All)
                {
                    count = channels.Count;
                    first = 1;
                }
                else
                {
                    count = model.NumberOfComponent;

                    first = model.ComponentDirection == ComponentDirection.Greatest
                                ? 1
                                : channels.Count - model.NumberOfComponent + 1;
                }

                string listName = model.Name + ", Components";

                var components =
                    new List<ChannelCalculationResult>();
                // Legacy results put components in no list; otherwise they share a list id built
                // from the model ChannelId.
                string? listId = commonProperties.IsLegacy ? null : model.ChannelId + "components";

                // Channel ids are the model ChannelId followed by the zero-based index, while the
                // display name is the one-based component number.
                for (int i = 0; i < count; i++)
                {
                    string outputName = (i + first).ToString();
                    var channel = new ChannelCalculationResult(
                        model.ChannelId + i,
                        model.ChannelId + i,
                        outputName,
                        CreateChannelMetaAttributes(
                            outputName,
                            null,
                            commonMeta,
                            commonProperties.IsLegacy
                                ? null
                                : ("ListDescription", listName)),
                        false,
                        listId);
                    result.TimeSeries.StoreChannelCalculationResult(channel);
                    data.AddComponentChannel(model, channel);
                    components.Add(channel);
                }

                // Eigenvalue and proportion outputs are tagged with an ordinal frequency and
                // stored in OrdinalSeries rather than TimeSeries.
                var frequencyDef = ("Frequency", "ordinal");

                var eigen = new ChannelCalculationResult(
                    model.ChannelId + "eigen",
                    model.ChannelId + "eigen",
                    "Eigenvalues" + prefix,
                    CreateChannelMetaAttributes(
                        "Eigenvalues" + prefix,
                        null,
                        commonMeta,
                        frequencyDef),
                    true,
                    null);

                result.OrdinalSeries.StoreChannelCalculationResult(eigen);
                data.AddEigen(model, eigen);

                var proportion = new ChannelCalculationResult(
                    model.ChannelId + "prop",
                    model.ChannelId + "prop",
                    "Cumulative proportion" + prefix,
                    CreateChannelMetaAttributes(
                        "Cumulative proportion" + prefix,
                        null,
                        commonMeta,
                        frequencyDef),
                    true,
                    null);

                result.OrdinalSeries.StoreChannelCalculationResult(proportion);
                data.AddCumulativeProportion(model, proportion);

                // The list holds exactly the component channels created above, in order, together
                // with their metadata.
                if (!commonProperties.IsLegacy)
                {
                    var listIds = components.Select(c => c.Id).ToList();

                    result.Lists.StoreListChannelCalculationResult(
                        new ListChannelCalculationResult(
                            listId,
                            listName,
                            false,
                            listIds,
                            new ListMetadata(
                                analysisProperties.Id.ToString(),
                                components.Select(c => c.MetaAttributes))));
                }
            }
        }

        return true;
    }
    
    /// <summary>
    /// Picks the model whose ChannelId equals the result's analysis id, otherwise the first model;
    /// First throws on an empty collection, which the callers' default-model step prevents.
    /// </summary>
    private static PrincipalComponentModel GetPrimaryModel(ObservableCollection<PrincipalComponentModel> models,
                                                           CalculationResult result)
    {
        string analysisId = result.AnalysisId.ToString();

        return models.FirstOrDefault(model => model.ChannelId == analysisId)
            ?? models.First();
    }

    /// <summary>
    /// Builds read-only metadata layered on parentMetaAttributes, and returns null when there is
    /// neither a description nor a parent.
    /// </summary>
    private static MetaAttributeCollection? CreateChannelMetaAttributes(
        string? seriesDescription,
        string? analysisDescription,
        MetaAttributeCollection? parentMetaAttributes,
        (string, object)? additionalMeta)
    {
        if (string.IsNullOrEmpty(seriesDescription) && parentMetaAttributes == null)
        {
            return null;
        }

        var result = new MetaAttributeCollection(parentMetaAttributes, true);

        if (!string.IsNullOrEmpty(seriesDescription))
        {
            result.Add("FullDescription", seriesDescription);
        }

        if (!string.IsNullOrEmpty(analysisDescription))
        {
            // If a value is already present it is extended with a comma, so "A" followed by "B"
            // becomes "A, B".
            if (result.TryGetFirstValue("AnalysesDescription", out string? previous))
            {
                previous = previous + ", " + analysisDescription;
            }
            else
            {
                previous = analysisDescription;
            }

            result.Add("AnalysesDescription", previous);
        }

        // The optional pair carries the list description or the ordinal frequency tag supplied by
        // the callers.
        if (additionalMeta != null)
        {
            (string key, object value) = additionalMeta.Value;
            result.Add(key, value);
        }

        return result.MakeReadOnly();
    }

    /// <summary>
    /// Decides membership of one input channel: an entry matching the channel id takes precedence
    /// over one matching its list id, so a channel-level setting overrides the setting for its
    /// list.
    /// </summary>
    private static bool IsChannelIncludedInModel(
        PrincipalComponentProperties commonProperties,
        PrincipalComponentModel model,
        string inputChannelId,
        string listId)
    {
        const IncludeState defaultIncludeState = IncludeState.Default;

        var found = model.Series.InputSeries.FirstOrDefault(a => a.ChannelId == inputChannelId)
                    ??
                    model.Series.InputSeries.FirstOrDefault(a => a.ChannelId == listId);

        // Channels with no entry follow IncludeNewSeriesAutomatically, as do entries left at
        // Default.
        if (found == null)
        {
            return commonProperties.IncludeNewSeriesAutomatically;
        }

        return found.IsIncluded switch
        {
            defaultIncludeState => commonProperties.IncludeNewSeriesAutomatically,
            IncludeState.Include => true,
            IncludeState.Exclude => false,
            _ => throw new ArgumentOutOfRangeException(nameof(model), found.IsIncluded, "Not a supported value")
        };
    }

    /// <summary>
    /// Fills the channels prepared by DoAnnounce; returns false only when cancelled, and true
    /// otherwise, including when there is nothing to do.
    /// </summary>
    public async System.Threading.Tasks.Task<bool> DoCalculate(ICalculationCoordinator coordinator,
                                                               object taskId,
                                                               AnalysisProperties analysisProperties,
                                                               CalculationResult inputData,
                                                               CalculationResult result)
    {
        var internalSettings = result.InternalSettings;

        if (internalSettings is not CalculationData { ShouldCalculate: true } data)
        {
            return true;
        }

        // Pass-through channels take the current input series before any model work, so they are
        // filled even if a model fails later.
        SetupPassThroughChannels(data, inputData.TimeSeries);

        // Properties are reloaded and the default model is rebuilt exactly as in DoAnnounce, so
        // the ChannelIds match the keys in CalculationData.
        var commonProperties = new PrincipalComponentProperties();

        analysisProperties.LoadRecord(commonProperties, m_converter);

        if (commonProperties.Models.Models.Count == 0)
        {
            commonProperties.Models.Models.Add(new PrincipalComponentModel { ChannelId = analysisProperties.Id.ToString() });
        }

        var primaryModel = GetPrimaryModel(commonProperties.Models.Models, result);
        // Shared across models: the first model that reaches the calculation fixes the calendar
        // for all later models.
        SeriesCalendar? calendar = null;

        // Collects the eigenvalue and cumulative-proportion arrays, with their labels, across
        // models before they are written out as ordinal series.
        var ordinalOutput = new List<(ChannelCalculationResult Channel, ObservationValue[], string[] Names)>();

        foreach (PrincipalComponentModel model in commonProperties.Models.Models)
        {
            if (coordinator.CancellationPending)
            {
                return false;
            }

            (string error, List<ChannelCalculationResult> inputChannels) = GetModelData(commonProperties, model, inputData.TimeSeries);

            // When an error is returned, this holds only the channels before the failing one and
            // is not used.
            var series = inputChannels.Select(c => c.Series).ToList();

            // Each failure case marks the model's prepared outputs with the message, and only a
            // failure of the primary model replaces the matrix result.
            if (!string.IsNullOrEmpty(error))
            {
                SetErrorOnModelChannels(data, model, error);

                if (ReferenceEquals(primaryModel, model))
                {
                    result.MatrixResult = CreateErrorMatrix(error);
                }
            }
            else if (series.Count == 0)
            {
                const string no_input = "No input series selected";

                SetErrorOnModelChannels(data, model, no_input);

                if (ReferenceEquals(primaryModel, model))
                {
                    result.MatrixResult = CreateErrorMatrix(no_input);
                }
            }
            else
            {
                // With All, every series yields a component; otherwise NumberOfComponent is
                // requested and must not exceed the series count, so 3 series with 4 components is
                // rejected.
                int components = model.ComponentDirection == ComponentDirection.All
                                     ? series.Count
                                     : model.NumberOfComponent;

                if (series.Count < components)
                {
                    const string count_error = "The number of components must not be greater than the number of series.";
                    SetErrorOnModelChannels(data, model, count_error);

                    if (ReferenceEquals(primaryModel, model))
                    {
                        result.MatrixResult = CreateErrorMatrix(count_error);
                    }
                }
                else
                {
                    var actualStart = PointInTime.Empty;
                    var actualEnd = PointInTime.Empty;

                    calendar ??= series[0].Calendar;

                    try
                    {
                        var calculator = new PrincipalComponentAnalysisCalculator(
                            series.Select(a => a.Observations).ToList(),
                            calendar!,
                            actualStart,
                            actualEnd);

                        calculator.Solve(model.UsingCorrelation, true);

                        // Greatest and Smallest project the first or last components of the
                        // solution; All projects every one.
                        IEnumerable<ObservationValueCollection> collections = model.ComponentDirection switch
                        {
                            ComponentDirection.Greatest => calculator.ProjectFirstObservationValueCollections(components),
                            ComponentDirection.Smallest => calculator.ProjectLastObservationValueCollections(components),
                            ComponentDirection.All => calculator.ProjectAllObservationValueCollections(),
                            _ => throw new ArgumentOutOfRangeException(
                                     nameof(analysisProperties),
                                     model.ComponentDirection,
                                     "Unknown component direction")
                        };

                        int index = 0;

                        // Projections go to the component channels created in DoAnnounce, by
                        // position, so that list must hold at least as many entries as there are
                        // projections.
                        data.TryGetComponentChannels(model.ChannelId, out var channels);

                        data.ModelInputMeta.TryGetValue(model.ChannelId, out var inputMeta2);

                        // A model with no recorded input metadata propagates from an empty list
                        // instead of null.
                        if (inputMeta2 == null)
                        {
                            inputMeta2 = new List<MetaAttributeCollection>();
                        }

                        foreach (var observationValueCollection in collections)
                        {
                            if (coordinator.CancellationPending)
                            {
                                return false;
                            }

                            var channel = channels[index++];

                            // Attributes derived from the inputs are copied onto each output's
                            // metadata before it is attached to the new Series.
                            channel.MetaAttributes.PropagateCalculatedAttributesForCalculatedSeries(inputMeta2);

                            channel.Series = new Series(
                                channel.Id,
                                null,
                                observationValueCollection,
                                calendar!,
                                channel.MetaAttributes);
                        }

                        var eigenvalues = calculator.Eigenvalues;

                        data.TryGetCumulativeProportionChannel(model.ChannelId, out var prop);
                        data.TryGetEigenChannel(model.ChannelId, out var eigen);

                        // Both ordinal channels must exist for this model; if either is missing,
                        // no eigenvalue output is produced.
                        if (eigen != null && prop != null)
                        {
                            eigen.MetaAttributes.PropagateCalculatedAttributesForCalculatedSeries(inputMeta2);
                            prop.MetaAttributes.PropagateCalculatedAttributesForCalculatedSeries(inputMeta2);

                            var all = new Tuple<string, Series, ObservationValue>[eigenvalues.Count];

                            var total = new SumKahan();

                            // Names run from "PC n" at index 0 down to "PC 1", and total
                            // accumulates every eigenvalue with Kahan summation to limit rounding
                            // error.
                            for (int i = 0; i < eigenvalues.Count; i++)
                            {
                                var value = eigenvalues[i];
                                int mappedIndex = calculator.MapOriginalSeriesIndex(i);
                                var originalSeries = series[mappedIndex];

                                all[i] = Tuple.Create("PC " + (eigenvalues.Count - i), originalSeries, eigenvalues[i]);

                                total.Add(value.Value);
                            }

                            string[] names = all.Select(a => a.Item1).ToArray();

                            // Values are taken in reverse eigenvalue order, so values[0] is the
                            // last eigenvalue.
                            var values = all
                                         .Reverse()
                                         .Select(a => a.Item3)
                                         .ToArray();

                            ordinalOutput.Add((eigen, values.ToArray(), names));

                            var ratio = new ObservationValue[values.Length];
                            var sum = new SumKahan();

                            // Walking from the end gives each position its suffix sum as a
                            // percentage of the total. For example, values 6, 3 and 1 with total
                            // 10 give 100, 40 and 10 at positions 0, 1 and 2.
                            for (int i = values.Length - 1; i >= 0; i--)
                            {
                                sum.Add(values[i].Value);

                                ratio[i] = new ObservationValue(sum.Sum / total.Sum * 100);
                            }

                            ordinalOutput.Add((prop, ratio, names));
                        }

                        // Only the primary model produces the eigenvector matrix.
                        if (model == primaryModel)
                        {
                            var yTitle = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities(
                                WellKnownEntityTypeNames.TimeSeries,
                                series.Select(a => a.MetaAttributes),
                                null,
                                EmptyTitleTreatment.Accept,
                                System.Threading.CancellationToken.None).ConfigureAwait(false);

                            var eigenvectors = calculator.Eigenvectors;

                            // Columns are labelled "PC 1" to "PC RowCount".
                            var xNames = Enumerable.Range(1, eigenvectors.RowCount)
                                                   .Select(i => "PC " + i)
                                                   .ToList();

                            // Each input's unique title is paired with its channel; a channel that
                            // belongs to a list gets the list description combined with the title
                            // through JoinNotEmptyWithComma, and the labels are cut to RowCount.
                            var yNames = yTitle
                                         .UniqueTitles
                                         .Zip(inputChannels,
                                              (title, c) => c.ListId == null
                                                                ? title
                                                                : (inputData.Lists.ListFromListId(c.ListId)?.Description)
                                                                           .JoinNotEmptyWithComma(title))
                                         .Take(eigenvectors.RowCount)
                                         .ToList();

                            result.MatrixResult = new MatrixResult(
                                eigenvectors,
                                false,
                                yNames,
                                xNames,
                                "Eigenvectors. " + yTitle.CommonTitle);
                        }
                    }
                    catch (Exception ex) when (ex is ArgumentException or InvalidOperationException)
                    {
                        SetErrorOnModelChannels(data, model, ex.Message);

                        if (ReferenceEquals(primaryModel, model))
                        {
                            result.MatrixResult = CreateErrorMatrix(ex.Message);
                        }
                    }

                    // Runs after each model that reached the calculation, even after a caught
                    // failure; every entry collected so far, including those from earlier models,
                    // gets a new Series on a calendar as long as the longest array gathered up to
                    // that point.
                    if (ordinalOutput.Count > 0)
                    {
                        var ordinalCalendar = new SeriesCalendar(0, ordinalOutput.Max(a => a.Item2.Length));

                        foreach ((ChannelCalculationResult channel,
                                     ObservationValue[] values,
                                     string[] names) in ordinalOutput)
                        {
                            // The names become labels starting at position 0 on the ordinal
                            // calendar.
                            channel.Series = new(
                                channel.Id,
                                null,
                                new(values),
                                ordinalCalendar,
                                channel.MetaAttributes,
                                new(0, names));
                        }
                    }
                }
            }
        }

        // Cleared only on a full run; a cancelled return leaves it set, so the next call computes
        // again.
        data.ShouldCalculate = false;

        return true;
    }

    /// <summary>
    /// Error placeholder: an empty 0 by 0 matrix titled with the message.
    /// </summary>
    private static MatrixResult CreateErrorMatrix(string message) =>
        new(
            new Matrix(0, 0),
            false,
            Array.Empty<string>(),
            Array.Empty<string>(),
            message);

    /// <summary>
    /// Collects included channels in input order and stops at the first included channel with an
    /// error, returning its message with the channels gathered so far; an empty error string means
    /// success.
    /// </summary>
    private static (string Error, List<ChannelCalculationResult> List) GetModelData(
        PrincipalComponentProperties commonProperties,
        PrincipalComponentModel model,
        CalculationResultGroup input)
    {
        var result = new List<ChannelCalculationResult>();

        foreach (var channel in input.ChannelCalculationResults)
        {
            if (IsChannelIncludedInModel(commonProperties, model, channel.Id, channel.ListId))
            {
                if (!string.IsNullOrEmpty(channel.ErrorMessage))
                {
                    return (channel.ErrorMessage, result);
                }

                result.Add(channel);
            }
        }

        return (string.Empty, result);
    }

    /// <summary>
    /// Matches by id; a pass-through channel whose id no longer appears in the input keeps its
    /// previous values.
    /// </summary>
    private static void SetupPassThroughChannels(CalculationData data, CalculationResultGroup input)
    {
        foreach (var pass in data.PassThroughChannels)
        {
            var channel = input.FindChannelCalculationResult(pass.Id);

            if (channel != null)
            {
                pass.Series = channel.Series;
                pass.ErrorMessage = channel.ErrorMessage;
            }
        }
    }

    /// <summary>
    /// Marks whichever of the model's eigenvalue, proportion and component channels exist; missing
    /// ones, such as for a model that used no input, are skipped.
    /// </summary>
    private static void SetErrorOnModelChannels(
        CalculationData result,
        PrincipalComponentModel model,
        string errorMessage)
    {
        if (result.TryGetEigenChannel(model.ChannelId, out var eigen))
        {
            eigen.ErrorMessage = errorMessage;
        }

        if (result.TryGetCumulativeProportionChannel(model.ChannelId, out var prop))
        {
            prop.ErrorMessage = errorMessage;
        }

        if (!result.TryGetComponentChannels(model.ChannelId, out var channels))
        {
            return;
        }

        channels.ForEach(a => a.ErrorMessage = errorMessage);
    }
}
