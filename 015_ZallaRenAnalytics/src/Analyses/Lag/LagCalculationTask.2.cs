/*
 * Builds a channel's lag description, wording a positive length as a lag and a negative one as a
 * lead.
 */
using ZallaRen.AnalyticsProperties.Analyses.Lag;
using System.Globalization;

namespace ZallaRen.Analytics.Analyses.Lag
{
    /// <summary>
    /// Task used to calculate one series in the Lag analysis.
    /// </summary>
    public sealed class LagCalculationTask : ChannelCalculationTask<LagProperties, LagChannelProperties>
    {
        /// <inheritdoc />
        public override string? GetChannelAnalysisDescription(LagChannelProperties properties, ChannelCalculationResult result)
        {
            // A zero length gives no description.
            if (properties.Length == 0)
            {
                return null;
            }

            string unitText = ObservationLengthEvaluator.GetUnitAnalysisPresentationText(properties.Unit, properties.Length);

            // A lead is printed as a positive count: -3 reads "lead 3" followed by the unit text.
            if (properties.Length < 0)
            {
                return string.Format(CultureInfo.CurrentCulture, "lead {0} {1}", -properties.Length, unitText);
            }

            return string.Format(CultureInfo.CurrentCulture, "lag {0} {1}", properties.Length, unitText);
        }
    }
}
