/*
 * Fixed capability flags for the Excel add-in host, registered in the container as its
 * IApplicationCapabilities.
 */
using ZallaRen.WpfClient;

namespace Belnetor.Excel
{
    public sealed class ExcelAddInApplicationCapabilities : IApplicationCapabilities
    {
	    public DocumentActivity DocumentActivity => DocumentActivity.ModifyingOnlyToCreateCharts;
	    public bool UsesDocumentPaths => true;
	    /// <summary>
	    /// This get-only auto-property has no initializer or setter, so it is always false.
	    /// </summary>
	    public bool SupportsClosingReadOnlyDocumentsPrompt { get; }
	    public bool SupportsDefaultStyleSheet => true;
	    public bool SupportsChartSettingsForNewSeries => true;
    }
}
