/*
 * Publishes the previous analysis's channels as the final output, keeping only channels marked as
 * results. DoAnnounce must run before DoCalculate. It rebuilds the result channels with finalized
 * meta attributes and sets InternalSettings to PendingCalculation. DoCalculate only runs while
 * that state is not Idle: it attaches each input series to its result channel and then sets the
 * state back to Idle. Both methods finish synchronously and always report success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.MacroOutputPresentation;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using TaskExtensions = ZallaRen.Common.Extensions.TaskExtensions;

namespace ZallaRen.Analytics.Analyses.MacroOutputPresentation;

/// <summary>
/// Implementation of the results of a calculation.
/// </summary>
/// <remarks>
/// This analysis is always the last analysis when executing queries and manuscripts.
/// It basically copies all responses from the output of the last analysis which is either a
/// calculation or a specific analysis.
/// </remarks>
public sealed class MacroOutputAnalysis : IAnalysis
{
    public static MacroOutputAnalysisInformation Information { get; } = new MacroOutputAnalysisInformation();

    private readonly IConverter m_converter;
    private readonly Providers.Macro.IMetaAttributeCollectionSerializer m_metaSerializer;

    public MacroOutputAnalysis(IConverter converter, Providers.Macro.IMetaAttributeCollectionSerializer metaSerializer)
    {
        m_converter = converter;
        m_metaSerializer = metaSerializer;
    }

    public IAnalysisInformation AnalysisInformation => Information;

    public bool NeedDataForAnnouncement => false;

    public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties,
                                 CalculationResult inputData, CalculationResult result)
    {
        // If nothing has changed, the existing result and its state are kept, so a later
        // DoCalculate may skip the work.
        if (!AnalysisHelper.HasSomethingChanged(analysisProperties, inputData, result))
        {
            return TaskExtensions.CompletedTrue;
        }

        // Marking the result pending is what lets DoCalculate do its work after this announcement.
        result.ClearAll();
        result.InitiateForNewData(analysisProperties, inputData.VariableLookup);
        result.InternalSettings = CalculationState.PendingCalculation;

        foreach (ChannelCalculationResult channelData in inputData.TimeSeries.ChannelCalculationResults)
        {
            var properties
                = AnalysisHelper.LoadChannelPropertiesAndStoreSettings<MacroOutputAnalysisChannelProperties>(
                    m_converter, result, analysisProperties, channelData);
            // Channels not flagged as results are left out of the output entirely.
            if (properties.IsResult)
            {
                // Meta attributes come from the channel's own serialized settings, completed with
                // selected attributes from the input channel.
                MetaAttributeCollection finalizedMetaAttributes
                    = FinalizeMetaAttributes(m_metaSerializer.Deserialize(properties.Meta), channelData.MetaAttributes);
                var channelResult = new ChannelCalculationResult(
                    channelData.Id,
                    channelData.SettingsId,
                    channelData.Description,
                    finalizedMetaAttributes,
                    channelData.IsOrdinal)
                {ErrorMessage = channelData.ErrorMessage};

                result.TimeSeries.StoreChannelCalculationResult(channelResult);
            }
        }

        return TaskExtensions.CompletedTrue;
    }

    public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties,
                                  CalculationResult inputData, CalculationResult result)
    {
        // Idle means no announcement has been made since the last calculation, so there is nothing
        // to copy.
        if ((CalculationState)result.InternalSettings == CalculationState.Idle)
        {
            return TaskExtensions.CompletedTrue;
        }

        List<ChannelCalculationResult> input = inputData.TimeSeries.ChannelCalculationResults.ToList();
        foreach (ChannelCalculationResult channelResult in result.TimeSeries.ChannelCalculationResults)
        {
            // Channels are matched by Id. A result channel whose Id is missing from the input
            // makes First throw.
            ChannelCalculationResult inputChannel = input.First(r => r.Id == channelResult.Id) ?? throw new InvalidOperationException("Expected channel id " + channelResult.Id + ".");
            if (inputChannel.Series is not null)
            {
                // Observations, calendar and labels are reused from the input, but the meta
                // attributes are the finalized ones from the announcement.
                channelResult.Series = new Series(
                    inputChannel.Series.Name,
                    inputChannel.Series.PrimaryName,
                    inputChannel.Series.Observations,
                    inputChannel.Series.Calendar,
                    channelResult.MetaAttributes,
                    inputChannel.Series.Labels);
            }

            // The input error is copied even when there is no series, so failures upstream show in
            // the output.
            channelResult.ErrorMessage = inputChannel.ErrorMessage;
        }

        // Returning to Idle stops repeated calculations until the next change is announced.
        result.InternalSettings = CalculationState.Idle;

        return TaskExtensions.CompletedTrue;
    }

    /// <summary>
    /// Mutates the deserialized target and freezes it. The same instance is returned and can no
    /// longer be changed.
    /// </summary>
    private static MetaAttributeCollection FinalizeMetaAttributes(MetaAttributeCollection target, MetaAttributeCollection channelMeta)
    {
        // The entity type is set whether or not channel meta is available.
        target.SetValue("EntityType", "TimeSeries");
        if (channelMeta is not null)
        {
            // Only the first Frequency value is taken; the revision attributes below keep all
            // their values.
            target.SetValue("Frequency", channelMeta.GetFirstValue<string>("Frequency"));

            // Each revision attribute is copied only when the channel has it, so absent ones stay
            // unset.
            foreach (string name in new[] { "RevisionSeriesType", "RevisionTimeStamp", "RevisionSeriesNth" })
            {
                if (channelMeta.TryGetValues(name, out List<object> values))
                {
                    target.SetValue(name, values);
                }
            }
        }

        target.MakeImmutable();
        return target;
    }
}
