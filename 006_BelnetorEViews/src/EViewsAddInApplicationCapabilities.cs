using ZallaRen.WpfClient;

namespace Belnetor.EViews
{
    /// <summary>
    /// The add-in only reads and writes series for EViews; it opens and saves no documents.
    /// </summary>
    public sealed class EViewsAddInApplicationCapabilities : IApplicationCapabilities
    {
        public DocumentActivity DocumentActivity => DocumentActivity.Viewing;
        public bool UsesDocumentPaths => false;
        public bool SupportsClosingReadOnlyDocumentsPrompt => false;
        public bool SupportsDefaultStyleSheet => false;
        public bool SupportsChartSettingsForNewSeries => false;
    }
}
