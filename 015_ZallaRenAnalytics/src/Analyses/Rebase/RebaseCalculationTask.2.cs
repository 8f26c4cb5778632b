/*
 * Holds the per-channel state of a rebase calculation, chiefly the base channel result used by
 * BySeries. Setup first maps the RelativeChannel id through the input's lists, then resolves the
 * base result, then defers to the base setup. Setup and ConfigureOutputCalculationResults both
 * skip a BySeries list channel that has no mapped base in Exclude mode. That skip is why
 * RebaseAnalysis sees a null output for such channels.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Rebase;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Analyses.Rebase;

public sealed class RebaseCalculationTask(IDictionaryAttributeCollectionSource attributes) : ChannelCalculationTask<RebaseProperties, RebaseChannelProperties>
{
    private readonly IDictionaryAttributeCollectionSource m_attributes = attributes;

    /// <summary>
    /// Set only by Setup and only for BySeries; null when no base channel is named.
    /// </summary>
    public ChannelCalculationResult? BaseCalculationResult { get; private set; }

    /// <summary>
    /// Example: ByValue with BaseValue 100 and an empty base point gives "rebase 100", and with a
    /// base point "rebase &lt;point&gt;=100". BySeries uses the base result's description instead.
    /// Like None, it returns null when no base result was set up.
    /// </summary>
    public override string? GetChannelAnalysisDescription(RebaseChannelProperties properties, ChannelCalculationResult result)
    {
        switch (properties.Method)
        {
            case RebaseMethod.ByValue:
                if (properties.BasePointInTime.IsEmpty)
                {
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture, "rebase {0}", properties.BaseValue);
                }

                return string.Format(System.Globalization.CultureInfo.CurrentCulture, "rebase {0}={1}", properties.BasePointInTime, properties.BaseValue);

            case RebaseMethod.BySeries:
                if (BaseCalculationResult != null)
                {
                    if (properties.BasePointInTime.IsEmpty)
                    {
                        return string.Format(System.Globalization.CultureInfo.CurrentCulture, "rebase {0}", BaseCalculationResult.Description);
                    }

                    return string.Format(System.Globalization.CultureInfo.CurrentCulture, "rebase {0}={1}", properties.BasePointInTime, BaseCalculationResult.Description);
                }

                break;
        }

        return null;
    }

    public override async ValueTask<IEnumerable<CalculationTaskInformation>?> Setup(ChannelCalculationResult channel, CancellationToken cancellationToken)
    {
        // Mapping must run before the base lookup below, because it may rewrite RelativeChannel
        // through the input's lists.
        await AnalysisHelper.MapLists(ChannelProperties, channel, InputResult.Lists, c => c.RelativeChannel, (c, value) => c.RelativeChannel = value, m_attributes, cancellationToken).ConfigureAwait(false);

        if (ChannelProperties.Method is RebaseMethod.BySeries)
        {
            if (ChannelProperties.RelativeChannel == null && channel.ListId != null && CommonProperties.SelectedMissingInputMode == MissingInputMode.Exclude)
            {
                // Returns no task information and leaves BaseCalculationResult unset for this
                // channel.
                return [];
            }

            BaseCalculationResult = ChannelProperties.RelativeChannel is not null
                ? InputResult.TimeSeries.FindChannelCalculationResult(ChannelProperties.RelativeChannel)
                : null;
        }

        return await base.Setup(channel, cancellationToken).ConfigureAwait(false);
    }

    public override void ConfigureOutputCalculationResults(RebaseChannelProperties calculationProperties, IList<ChannelCalculationResult> outputCalculationResults)
    {
        if (calculationProperties.Method == RebaseMethod.BySeries && calculationProperties.RelativeChannel == null && calculationProperties.ListId != null && CommonProperties.SelectedMissingInputMode == MissingInputMode.Exclude)
        {
            return;
        }

        base.ConfigureOutputCalculationResults(calculationProperties, outputCalculationResults);
    }
}
