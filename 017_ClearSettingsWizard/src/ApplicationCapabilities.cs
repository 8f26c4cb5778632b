/*
 * Declares the host capabilities for a tool that only views and uses no document paths; each of
 * its boolean feature properties returns false.
 */
namespace ClearSettingsWizard
{
    using ZallaRen.WpfClient;

    internal class ApplicationCapabilities : IApplicationCapabilities
    {
        public DocumentActivity DocumentActivity => DocumentActivity.Viewing;

        public bool UsesDocumentPaths => false;

        public bool SupportsClosingReadOnlyDocumentsPrompt => false;

        public bool SupportsDefaultStyleSheet => false;

        public bool SupportsChartSettingsForNewSeries => false;

        public bool SupportsSaveToAmplify => false;
    }
}
