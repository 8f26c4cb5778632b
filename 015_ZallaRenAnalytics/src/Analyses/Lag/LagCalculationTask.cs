/*
 * Builds the legend text for a lag channel. Negative lengths are shown as a lead with a positive
 * count, so a length of -3 gives "lead 3" followed by the unit text.
 */
using System.Globalization;
using ZallaRen.AnalyticsProperties.Analyses.Lag;

namespace ZallaRen.Analytics.Analyses.Lag;

/// <summary>
/// Calculation task for a Lag analysis.
/// </summary>
public sealed class LagCalculationTask :
    ChannelCalculationTask<LagProperties, LagChannelProperties>
{
    /// <inheritdoc />
    public override string GetChannelAnalysisDescription(LagChannelProperties properties, ChannelCalculationResult result)
    {
        // A zero shift gets no description at all.
        if (properties.Length == 0)
        {
            return null;
        }
        string unitText = ObservationLengthEvaluator.GetUnitAnalysisPresentationText(properties.Unit, properties.Length);

        return properties.Length < 0
            ? string.Format(CultureInfo.CurrentCulture, "lead {0} {1}", -properties.Length, unitText)
            : string.Format(CultureInfo.CurrentCulture, "lag {0} {1}", properties.Length, unitText);
    }
}
