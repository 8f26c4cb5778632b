/*
 * Supplies the label and meta attributes for aggregate channels, both driven by the same channel
 * properties the calculation uses.
 */
using ZallaRen.AnalyticsProperties.Analyses.Aggregate;
using ZallaRen.Common.Entities;
using ZallaRen.Common;
using ZallaRen.Analytics.Analyses.Models;

namespace ZallaRen.Analytics.Analyses.Aggregate;

/// <summary>
/// Represents a task to calculate an aggregate analysis.
/// </summary>
public sealed class AggregateAnalysisTask : ChannelCalculationTask<AggregateProperties, AggregateChannelProperties>
{
    /// <inheritdoc/>
    public override string? GetChannelAnalysisDescription(AggregateChannelProperties properties, ChannelCalculationResult result)
    {
        // Period None leaves the channel without a description, matching the pass-through
        // calculation.
        if (properties.Period == AggregatePeriod.None)
        {
            return null;
        }

        // Builds "sum", the frequency text and " %" for a rolling percentage channel, or "agg. %"
        // for a non-rolling one. The frequency is added only when Rolling is set.
        var analysisDescription = StringBuilderCache.GetOrCreate(16).Append(properties.Rolling ? "sum" : "agg.");

        if (properties.Rolling)
        {
            analysisDescription.Append(' ');
            analysisDescription.Append(WellKnownAttributeNames.FrequencyToString(properties.Frequency));
        }

        if (properties.Percentage)
        {
            analysisDescription.Append(" %");
        }

        return StringBuilderCache.GetStringAndReturn(analysisDescription);
    }

    /// <inheritdoc/>
    protected override MetaAttributeCollection? CreateChannelMetaAttributes(string? analysisDescription, AnalysisUnits? analysisUnits, AggregateChannelProperties properties, ChannelCalculationResult? inputResult)
    {
        var metaAttributes = base.CreateChannelMetaAttributes(analysisDescription, analysisUnits, properties, inputResult);
        // Class becomes "stock" only for a non-percentage aggregate over the whole series, and
        // only when LegacyDoNotUpdateClass is off. A null result from the base is returned
        // unchanged.
        if (    metaAttributes is not null
                && properties is not null
                && properties.Period == AggregatePeriod.All
                && !properties.Percentage
                && !properties.LegacyDoNotUpdateClass)
        {
            metaAttributes.SetValue("Class", "stock");
        }

        return metaAttributes;
    }
}
