/*
 * Holds the per-channel state of a covariation task, chiefly the resolved explanatory channel.
 * Setup maps the explanatory channel id across lists and looks it up among time series, then
 * ordinal series. Under the Exclude mode, it creates no tasks for a list channel that needs an
 * explanatory series but has none, and ConfigureOutputCalculationResults configures no output in
 * the matching case. The task also supplies the per-type analysis description and hides unit
 * attributes on correlation output.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Covariation;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Analyses.Covariation
{
    public class CovariationCalculationTask : ChannelCalculationTask<CovariationProperties, CovariationChannelProperties>
    {
        private readonly IDictionaryAttributeCollectionSource m_attributes;

        public CovariationCalculationTask(IDictionaryAttributeCollectionSource attributes)
        {
            m_attributes = attributes;
        }

        /// <summary>
        /// Correlation coefficients carry no unit, so Unit and DisplayUnit are hidden on
        /// correlation output. A null collection from the base is returned as it is.
        /// </summary>
        protected override MetaAttributeCollection CreateChannelMetaAttributes(string analysisDescription, Models.AnalysisUnits analysisUnits, CovariationChannelProperties properties, ChannelCalculationResult inputResult)
        {
            var mac = base.CreateChannelMetaAttributes(analysisDescription, analysisUnits, properties, inputResult);
            if (mac != null)
            {
                if (properties.CovariationType == CovariationType.Correlation)
                {
                    mac.Hide("Unit");
                    mac.Hide("DisplayUnit");
                }
            }
            return mac;
        }

        /// <summary>
        /// Short description for each covariation type; None and any unlisted type get null.
        /// </summary>
        public override string GetChannelAnalysisDescription(CovariationChannelProperties properties, ChannelCalculationResult result)
        {
            switch (properties.CovariationType)
            {
                case CovariationType.StandardDeviation:
                    return properties.Annualize ? "cov. stddev. annualized" : "cov. stddev.";
                case CovariationType.Correlation:
                    return "cov. correlation";
                case CovariationType.Covariance:
                    return "cov. covariance";
                case CovariationType.RegressionIntercept:
                    return "cov. intercept";
                case CovariationType.RegressionSlope:
                    return "cov. slope";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Set during Setup. It stays null when no explanatory id is configured or the id matches
        /// no time series or ordinal series.
        /// </summary>
        public ChannelCalculationResult ExplanatoryChannelResult { get; private set; }

        public override async ValueTask<IEnumerable<CalculationTaskInformation>> Setup(ChannelCalculationResult channel, CancellationToken cancellationToken)
        {
            // MapLists receives a getter and a setter for ExplanatoryChannelId, so the id read
            // just below may have been changed for this channel's list.
            await AnalysisHelper.MapLists(ChannelProperties, channel, InputResult.Lists, c=>c.ExplanatoryChannelId, (c, value) => c.ExplanatoryChannelId = value, m_attributes, cancellationToken).ConfigureAwait(false);
            if (ChannelProperties.ExplanatoryChannelId != null)
            {
                ExplanatoryChannelResult = InputResult.TimeSeries.FindChannelCalculationResult(ChannelProperties.ExplanatoryChannelId);
                if (ExplanatoryChannelResult == null)
                {
                    // Ordinal series are searched only when no time series has the id.
                    ExplanatoryChannelResult = InputResult.OrdinalSeries.FindChannelCalculationResult(ChannelProperties.ExplanatoryChannelId);
                }
            }
            else if (ChannelProperties.CovariationType != CovariationType.None &&
                ChannelProperties.CovariationType != CovariationType.StandardDeviation && ChannelProperties.ListId != null && CommonProperties.SelectedMissingInputMode == MissingInputMode.Exclude)
            {
                // An empty task list means no calculation task is created for this channel.
                return new List<CalculationTaskInformation>();
            }

            return await base.Setup(channel, cancellationToken).ConfigureAwait(false);
        }

        public override void ConfigureOutputCalculationResults(CovariationChannelProperties calculationProperties, IList<ChannelCalculationResult> outputCalculationResults)
        {
            // Matches the Setup condition, so no output result is configured; CalculateTask then
            // finds a null output under Exclude and skips the task.
            if (ChannelProperties.CovariationType != CovariationType.None &&
                ChannelProperties.CovariationType != CovariationType.StandardDeviation && calculationProperties.ExplanatoryChannelId == null && calculationProperties.ListId != null && CommonProperties.SelectedMissingInputMode == MissingInputMode.Exclude)
            {
                return;
            }

            base.ConfigureOutputCalculationResults(calculationProperties, outputCalculationResults);
        }
    }
}
