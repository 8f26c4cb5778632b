/*
 * Builds a debug view of the input during announcement and copies the input data into the result
 * unchanged. For each input list it stores a list channel result, carrying the Frequency meta
 * attribute when one is found, and adds a DebugListChannelProperties entry. That entry has one
 * child per paired list metadata item and channel id. Time and ordinal series are copied into the
 * result, and each series' error, tag, metadata and data are recorded on its
 * DebugChannelProperties. DoCalculate does no work, so the whole result is built in DoAnnounce.
 */
using System.Linq;
using System.Threading.Tasks;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.DebugAnalysis;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities.Async;

namespace ZallaRen.Analytics.Analyses.DebugAnalysis;

public class DebugAnalysis : IAnalysis
{
    private readonly IConverter m_converter;

    public DebugAnalysis(IConverter converter)
    {
        m_converter = converter;
    }

    public static DebugAnalysisInformation Information { get; } = new();
    public IAnalysisInformation AnalysisInformation => Information;
    /// <summary>
    /// True because DoAnnounce reads the input lists and series directly.
    /// </summary>
    public bool NeedDataForAnnouncement => true;

    public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
    {
        result.ClearAll();
        result.InitiateForNewData(analysisProperties, inputData.VariableLookup);
        var debugProperties = new DebugProperties();
        // debugProperties is attached here and is filled later by the second loop over the lists.
        result.InternalSettings = debugProperties;

        foreach (var list in inputData.Lists.ListChannelCalculationResults)
        {
            string frequency = null;

            // The first channel of this list that has meta attributes supplies Frequency. If no
            // channel has meta attributes, the call is skipped and frequency stays null.
            inputData.AllChannelCalculationResults
                .Where(c => c.ListId == list.Id)
                .FirstOrDefault(c => c.MetaAttributes is not null)
                ?.MetaAttributes
                .TryGetFirstValue("Frequency", out frequency);

            // A list without a frequency gets the shared empty collection; otherwise it gets a new
            // immutable collection holding only Frequency.
            var metaAtteributes = frequency is null ? MetaAttributeCollection.Empty :
                new MetaAttributeCollection { { "Frequency", frequency } }
                .MakeImmutable();

            // True only when a frequency exists and parses to None; a missing frequency gives
            // false.
            var skipHidden = frequency is not null
                && WellKnownAttributeNames.ParseFrequency(frequency) == Common.Entities.SeriesCalendarFrequency.None;

            var channelProperties = ((ManuscriptPropertiesBase)analysisProperties).GetOrCreateChannelProperties(list.Id);

            // list.Id is used for three of the constructor's arguments.
            var result2 = new ChannelCalculationResult(list.Id, list.Id, list.Description, metaAtteributes, skipHidden, list.Id);
            var properties = new DebugChannelProperties { IsOrdinal = list.IsOrdinal };
            result.StoreInternalChannelSettings(new InternalChannelSettings(channelProperties, result2, null, properties) { IsList = true, ListId = list.Id });
        }

        foreach (var list in inputData.Lists.ListChannelCalculationResults)
        {
            var properties = new DebugListChannelProperties { Description = list.Description };
            ((ListChannelBase)properties).ListId = list.Id;
            properties.ListMeta = list.ListMeta;
            debugProperties.Lists.Items.Add(properties);
            // Zip pairs metadata items with channel ids by position and stops at the shorter
            // sequence, so surplus entries on either side get no child.
            properties.Channels.Items.AddRange(list.ListMeta.Items.Zip(list.ChannelIds, (item, id) => new DebugChildChannelProperties { Description = inputData.FindChannelCalculationResult(id).Description, ErrorMessage = item.Error, ListMeta = item.ListMeta }));
        }

        // Used by both series groups: each input series is copied into the result group, and its
        // DebugChannelProperties are loaded through AnalysisHelper and filled from the series.
        void CopyInputs(CalculationResultGroup inSeries, CalculationResultGroup inResult, bool isOrdinal)
        {
            foreach (var series in inSeries.ChannelCalculationResults)
            {
                inResult.StoreChannelCalculationResult(new ChannelCalculationResult(series));
                var properties = AnalysisHelper.LoadChannelPropertiesAndStoreSettingsWithProperty<DebugChannelProperties>(m_converter, result, analysisProperties, series);
                properties.IsOrdinal = isOrdinal;
                properties.ErrorMessage = series.ErrorMessage;
                properties.CalculationTag = series.CalculationTag;
                properties.MetaAttributes = series.MetaAttributes;
                properties.Series = series.Series;
            }
        }

        CopyInputs(inputData.TimeSeries, result.TimeSeries, false);
        CopyInputs(inputData.OrdinalSeries, result.OrdinalSeries, true);
        // The predicate returns true for every list.
        inputData.CopyLists(result, _ => true);

        return TaskUtilities.CompletedTrue;
    }

    /// <summary>
    /// Nothing to compute; the result was fully built in DoAnnounce.
    /// </summary>
    public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
    {
        return TaskUtilities.CompletedTrue;
    }
}
