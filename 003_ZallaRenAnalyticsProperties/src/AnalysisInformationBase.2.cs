/*
 * Abstract base for analysis descriptors: derived classes must supply the name, group, display
 * text and the input, output and transitive data capabilities, while the hide flag and the three
 * export support flags default to false. SetupAnalysisProperties is a hook that does nothing
 * unless a derived class overrides it to adjust the properties when an analysis is added.
 */
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties
{
    public abstract class AnalysisInformationBase : IAnalysisInformation
    {
        public abstract string AnalysisName { get; }

        public abstract AnalysisGroupKind AnalysisGroup { get; }

        public abstract string DisplayName { get; }

        public abstract string Description { get; }

        public abstract AnalysisDataCapabilities InputCapabilities { get; }

        public abstract AnalysisDataCapabilities OutputCapabilities { get; }

        public abstract AnalysisDataCapabilities TransitiveCapabilities { get; }

        public virtual bool HideFromUserSelection => false;

        public virtual bool SupportsExportWithSvgShowDataPointValuesOnHover => false;

        public virtual bool SupportsExportWithSvgAnimation => false;

        public virtual bool SupportsExportWithAnimation => false;

        public virtual void SetupAnalysisProperties(AnalysisAddOperation operation, AnalysisProperties properties, Language language)
        {
        }
    }
}
