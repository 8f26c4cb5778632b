/*
 * Gives IAnalysisInformation implementations their defaults: visible for user selection, all three
 * export options off, and a SetupAnalysisProperties that does nothing. Subclasses must supply the
 * name, display name, description, group and the three capability sets. Chart subclasses turn the
 * export flags on and extend SetupAnalysisProperties, then call back into this empty version, so
 * any setup added here would run for them as well.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Translations;

namespace ZallaRen.Analytics.Analyses
{
  public abstract class AnalysisInformationBase : IAnalysisInformation
  {
    public abstract string AnalysisName { get; }
    public abstract AnalysisGroupKind AnalysisGroup { get; }
    public abstract string DisplayName { get; }
    public abstract string Description { get; }
    public virtual bool HideFromUserSelection => false;

    public virtual bool SupportsExportWithSvgShowDataPointValuesOnHover => false;
    public virtual bool SupportsExportWithSvgAnimation => false;
    public virtual bool SupportsExportWithAnimation => false;

    public abstract AnalysisDataCapabilities InputCapabilities { get; }
    public abstract AnalysisDataCapabilities OutputCapabilities { get; }
    public abstract AnalysisDataCapabilities TransitiveCapabilities { get; }

    public virtual void SetupAnalysisProperties( AnalysisAddOperation operation, AnalysisProperties properties, Language language ) { }
  }
}
