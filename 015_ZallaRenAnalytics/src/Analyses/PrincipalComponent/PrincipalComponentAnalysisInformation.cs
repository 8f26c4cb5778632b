using System;

using ZallaRen.AnalyticsProperties;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.Analyses.PrincipalComponent
  {
  /// <summary>
  /// Analysis information for principal component analysis
  /// </summary>
  public sealed class PrincipalComponentAnalysisInformation : AnalysisInformationBase
    {
    #region Properties

    /// <inheritdoc/>
    public override String AnalysisName
      {
      get { return "PrincipalComponent"; }
      }

    /// <inheritdoc/>
    public override AnalysisGroupKind AnalysisGroup
      {
      get { return AnalysisGroupKind.Statistical; }
      }

    /// <inheritdoc/>
    public override String DisplayName
      {
      get { return "Principal components"; }
      }

    /// <inheritdoc/>
    public override String Description
      {
      get { return "Calculates the principal components using PCA"; }
      }

    /// <inheritdoc/>
    public override AnalysisDataCapabilities InputCapabilities
      {
      get { return AnalysisDataCapabilities.TimeSeries; }
      }

    /// <inheritdoc/>
    public override AnalysisDataCapabilities OutputCapabilities
      {
      // Declares series input and series, ordinal-series and matrix output, so the analysis
      // can feed both chart series and single-figure or model consumers.
      get { return AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries | AnalysisDataCapabilities.Matrix; }
      }

    /// <inheritdoc/>
    public override AnalysisDataCapabilities TransitiveCapabilities
      {
      // With no transitive capabilities, nothing from the input is passed through beyond the
      // declared outputs.
      get { return AnalysisDataCapabilities.None; }
      }
    #endregion
  }
}
