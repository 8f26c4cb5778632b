/*
 * Describes an analysis type: how it is named and shown to users, whether it is hidden from
 * selection, which export options it supports, which capabilities it consumes, produces and passes
 * through, and how it fills the properties of a newly added instance.
 */
using ZallaRen.Analytics.Analyses;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Translations;

namespace ZallaRen.Analytics.Analyses
{
  public interface IAnalysisInformation
  {
    string AnalysisName { get; }
    AnalysisGroupKind AnalysisGroup { get; }
    
    string DisplayName { get; }
    string Description { get; }
    bool HideFromUserSelection { get; }

    bool SupportsExportWithSvgShowDataPointValuesOnHover { get; }
    bool SupportsExportWithSvgAnimation { get; }
    bool SupportsExportWithAnimation { get; }

    AnalysisDataCapabilities InputCapabilities { get; }
    AnalysisDataCapabilities OutputCapabilities { get; }
    AnalysisDataCapabilities TransitiveCapabilities { get; }

    /// <summary>
    /// Implementations write initial values into properties, using the add operation and the
    /// language passed in.
    /// </summary>
    void SetupAnalysisProperties( AnalysisAddOperation operation, AnalysisProperties properties, Language language );
  }
}
