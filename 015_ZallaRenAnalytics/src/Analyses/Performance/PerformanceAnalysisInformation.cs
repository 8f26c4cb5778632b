/*
 * Describes the Performance analysis to the framework: a transformation that takes time series and
 * returns time series, with no transitive capabilities. PerformanceAnalysis exposes one static
 * instance of it through AnalysisInformation.
 */
using System;

using ZallaRen.AnalyticsProperties;
using ZallaRen.Collections;

namespace ZallaRen.Analytics.Analyses.Performance
  {
  /// <summary>
  /// Analysis information for Performance analysis
  /// </summary>
  public class PerformanceAnalysisInformation : AnalysisInformationBase
    {
    /// <inheritdoc/>
    public override String AnalysisName
      {
      get { return "Performance"; }
      }

    /// <inheritdoc/>
    public override AnalysisGroupKind AnalysisGroup
      {
      get { return AnalysisGroupKind.Transformations; }
      }

    /// <inheritdoc/>
    public override String DisplayName
      {
      get { return "Performance"; }
      }

    /// <inheritdoc/>
    public override String Description
      {
      get { return "Performance of a series since a given point in time"; }
      }

    /// <inheritdoc/>
    public override AnalysisDataCapabilities InputCapabilities
      {
      get { return AnalysisDataCapabilities.TimeSeries; }
      }

    /// <inheritdoc/>
    public override AnalysisDataCapabilities OutputCapabilities
      {
      // The output capability matches the input one, so its result can be chained into analyses
      // that take time series input.
      get { return AnalysisDataCapabilities.TimeSeries; }
      }

    /// <inheritdoc/>
    public override AnalysisDataCapabilities TransitiveCapabilities
      {
      get { return AnalysisDataCapabilities.None; }
      }
    }
  }
