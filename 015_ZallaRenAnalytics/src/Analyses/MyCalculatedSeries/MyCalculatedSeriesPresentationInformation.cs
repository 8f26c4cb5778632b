using ZallaRen.AnalyticsProperties;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using System;

namespace ZallaRen.Analytics.Analyses.MyCalculatedSeries
  {
  /// <summary>
  /// Analysis information for my calculated series
  /// </summary>
  public sealed class MyCalculatedSeriesPresentationInformation : AnalysisInformationBase
    {
    #region Properties

    /// <inheritdoc/>
    public override String AnalysisName
      {
      // This analysis name must match the one stored in saved documents and cannot be changed
      // freely.
      get { return "MyCalculatedSeries"; }
      }

    /// <inheritdoc/>
    public override AnalysisGroupKind AnalysisGroup
      {
      // Grouped as a presentation, so it comes after other analyses.
      get { return AnalysisGroupKind.Presentations; }
      }

    /// <inheritdoc/>
    public override String DisplayName
      {
      get { return "My calculated series"; }
      }

    /// <inheritdoc/>
    public override String Description
      {
      get { return "Defines what calculated series that should be exposed"; }
      }

    /// <inheritdoc/>
    public override AnalysisDataCapabilities InputCapabilities
      {
      get { return AnalysisDataCapabilities.TimeSeries; }
      }

    /// <inheritdoc/>
    public override AnalysisDataCapabilities OutputCapabilities
      {
      // MultipleInputsPerChannel lets one channel gather several input series; ExposedSeries is
      // how the calculated series document finds this analysis.
      get { return AnalysisDataCapabilities.MultipleInputsPerChannel | AnalysisDataCapabilities.ExposedSeries; }
      }

    /// <inheritdoc/>
    public override AnalysisDataCapabilities TransitiveCapabilities
      {
      // With no transitive capabilities, none of the input's capabilities pass through.
      get { return AnalysisDataCapabilities.None; }
      }
    #endregion
  }
}
