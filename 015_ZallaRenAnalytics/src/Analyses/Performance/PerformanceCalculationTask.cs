/*
 * Per-channel task for the performance analysis that derives the channel's description label,
 * units and meta attributes from the chosen performance method and the common change period.
 */
using ZallaRen.Analytics.Analyses.Models;
using ZallaRen.AnalyticsProperties.Analyses.Performance;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Performance
  {
  public sealed class PerformanceCalculationTask : ChannelCalculationTask<PerformanceProperties, PerformanceChannelProperties>
    {
    /// <inheritdoc/>
    public override string GetChannelAnalysisDescription(PerformanceChannelProperties properties, ChannelCalculationResult result)
      {
      // None and any unrecognised method give an empty description; the other three methods give
      // short labels.
      switch (properties.Method)
        {
        case PerformanceMethod.None:
          return string.Empty;
        case PerformanceMethod.Value:
          return "perf";
        case PerformanceMethod.Percentage:
          return "perf. %";
        case PerformanceMethod.Logarithmic:
          return "perf. log";
        default:
          return string.Empty;
        }
      }

    /// <summary>
    /// Only Percentage changes the units; every other method keeps the base class units.
    /// </summary>
    protected override AnalysisUnits GetChannelAnalysisUnits(PerformanceChannelProperties properties, ChannelCalculationResult result) =>
      properties.Method == PerformanceMethod.Percentage ? AnalysisUnits.Percentage : base.GetChannelAnalysisUnits(properties, result);

    /// <inheritdoc/>
    protected override MetaAttributeCollection CreateChannelMetaAttributes(
      string analysisDescription,
      AnalysisUnits analysisUnits,
      PerformanceChannelProperties properties,
      ChannelCalculationResult inputResult)
      {
      // With no change period the series passes through, and with method None it is only trimmed,
      // so no channel meta attributes are created and null is returned.
      if (CommonProperties.ChangePeriod == ChangePeriod.None
       || properties.Method == PerformanceMethod.None)
        return null;
      return base.CreateChannelMetaAttributes(analysisDescription, analysisUnits, properties, inputResult);
      }
    }
  }
