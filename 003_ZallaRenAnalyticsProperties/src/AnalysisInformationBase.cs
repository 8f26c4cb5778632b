/*
 * Base class for analysis descriptions. Subclasses must supply the name, group, display texts and
 * the input, output and transitive data capabilities. The user-selection and export-support flags
 * default to false, and the property-setup hook does nothing until a subclass overrides it.
 */
namespace ZallaRen.AnalyticsProperties {
    using ZallaRen.Common.Translations;

    using System;

    /// <summary>
    /// See <see cref="IAnalysisInformation"/>.
    /// </summary>
    public abstract class AnalysisInformationBase : IAnalysisInformation {

        ///<inheritdoc />
        public abstract string AnalysisName { get; }

        ///<inheritdoc />
        public abstract AnalysisGroupKind AnalysisGroup { get; }

        ///<inheritdoc />
        public abstract String DisplayName { get; }

        ///<inheritdoc />
        public abstract String Description { get; }

        ///<inheritdoc />
        public virtual bool HideFromUserSelection {
            get {
                // Returning false keeps the analysis available for user selection unless a
                // subclass overrides this.
                return false;
            }
        }

        ///<inheritdoc />
        public virtual bool SupportsExportWithSvgShowDataPointValuesOnHover {
            get {
                // Each export feature defaults to unsupported, so a subclass must override every
                // flag it handles.
                return false;
            }
        }

        ///<inheritdoc />
        public virtual bool SupportsExportWithSvgAnimation {
            get {
                return false;
            }
        }

        ///<inheritdoc />
        public virtual bool SupportsExportWithAnimation {
            get {
                // Animated export is a separate flag from SVG animation, so overriding one does
                // not enable the other.
                return false;
            }
        }

        ///<inheritdoc />
        public abstract AnalysisDataCapabilities InputCapabilities { get; }

        ///<inheritdoc />
        public abstract AnalysisDataCapabilities OutputCapabilities { get; }

        ///<inheritdoc />
        public abstract AnalysisDataCapabilities TransitiveCapabilities { get; }

        ///<inheritdoc />
        public virtual void SetupAnalysisProperties(AnalysisAddOperation operation, AnalysisProperties properties, Language language) {
        }
    }

}
