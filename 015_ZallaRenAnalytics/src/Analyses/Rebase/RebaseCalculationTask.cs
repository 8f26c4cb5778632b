/*
 * Prepares and describes one rebase channel calculation. Setup first maps the channel's
 * RelativeChannel onto the input lists. For relative channels, it then looks up the base channel's
 * result and keeps it in BaseCalculationResult, for RebaseAnalysis.CalculateTask and for the
 * channel description. In Exclude mode, a relative list channel without a base produces no task
 * information in Setup and no output in ConfigureOutputCalculationResults, so the channel is
 * dropped in both places.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Rebase;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Analyses.Rebase
{
    public sealed class RebaseCalculationTask : ChannelCalculationTask<RebaseProperties, RebaseChannelProperties>
    {
        /// <summary>
        /// This attribute source is handed to the list mapping in Setup.
        /// </summary>
        private readonly IDictionaryAttributeCollectionSource m_attributes;

        public RebaseCalculationTask(IDictionaryAttributeCollectionSource attributes)
        {
            this.m_attributes = attributes;
        }
        /// <summary>
        /// Only Setup sets this, and only for relative channels; it stays null when RelativeChannel
        /// is null.
        /// </summary>
        public ChannelCalculationResult? BaseCalculationResult { get; private set; }
        public override string? GetChannelAnalysisDescription(RebaseChannelProperties properties, ChannelCalculationResult result)
        {
            switch (properties.Method)
            {
                case RebaseMethod.Absolute:
                case RebaseMethod.Additive:
                    // An empty point in time gives text such as "rebase 100"; a set point gives
                    // "rebase", then the point, an equals sign and 100.
                    if (properties.BasePointInTime.IsEmpty)
                        return string.Format(CultureInfo.CurrentCulture, "rebase {0}", properties.BaseValue);
                    else
                        return string.Format(CultureInfo.CurrentCulture, "rebase {0}={1}", properties.BasePointInTime, properties.BaseValue);
                case RebaseMethod.Relative:
                    if (this.BaseCalculationResult is not null)
                    {
                        if (properties.BasePointInTime.IsEmpty)
                            return string.Format(CultureInfo.CurrentCulture, "rebase {0}", this.BaseCalculationResult.Description);
                        else
                            return string.Format(CultureInfo.CurrentCulture, "rebase {0}={1}", properties.BasePointInTime, this.BaseCalculationResult.Description);
                    }
                    // A relative channel whose base is not resolved gets no description, and so
                    // does method None.
                    break;
            }
            return null;
        }
        public override async ValueTask<IEnumerable<CalculationTaskInformation>> Setup(ChannelCalculationResult channel, CancellationToken cancellationToken)
        {
            // RelativeChannel is remapped against the input lists before it is used below, so the
            // lookup uses the mapped id.
            await AnalysisHelper.MapLists(
                this.ChannelProperties,
                channel,
                this.InputResult.Lists,
                c => c.RelativeChannel,
                (c, value) => c.RelativeChannel = value,
                this.m_attributes,
                cancellationToken).ConfigureAwait(false);

            if (this.ChannelProperties.Method is RebaseMethod.Relative)
            {
                // Returning an empty list here skips base.Setup, so no calculation work is
                // registered for this channel.
                if (this.ChannelProperties.RelativeChannel is null && channel.ListId is not null && this.CommonProperties.SelectedMissingInputMode is MissingInputMode.Exclude)
                    return new List<CalculationTaskInformation>();
                this.BaseCalculationResult =
                    this.ChannelProperties.RelativeChannel is null
                    ? null
                    : this.InputResult.TimeSeries.FindChannelCalculationResult(this.ChannelProperties.RelativeChannel!);
            }

            return await base.Setup(channel, cancellationToken).ConfigureAwait(false);
        }

        public override void ConfigureOutputCalculationResults(RebaseChannelProperties calculationProperties, IList<ChannelCalculationResult> outputCalculationResults)
        {
            // This is the same condition as in Setup, so the skipped channel also gets no output
            // results.
            if (calculationProperties.Method is RebaseMethod.Relative && calculationProperties.RelativeChannel is null && calculationProperties.ListId is not null && this.CommonProperties.SelectedMissingInputMode is MissingInputMode.Exclude)
                return;
            base.ConfigureOutputCalculationResults(calculationProperties, outputCalculationResults);
        }
    }
}
