/*
 * Gives fixed answers to IApplicationCapabilities: an analytics document activity, with most
 * listed features switched on.
 */
using ZallaRen.WpfClient;

namespace Belnetor.MainApp;

public class ApplicationCapabilities : IApplicationCapabilities
{
    public DocumentActivity DocumentActivity => DocumentActivity.Analytics;
    public bool UsesDocumentPaths => true;
    /// <summary>
    /// Nothing assigns this get-only auto-property, so it always reads false.
    /// </summary>
    public bool SupportsClosingReadOnlyDocumentsPrompt { get; }
    public bool SupportsDefaultStyleSheet => true;
    public bool SupportsChartSettingsForNewSeries => true;
    public bool SupportsSaveToAmplify => true;
}
