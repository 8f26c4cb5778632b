/*
 * Declares the program's fixed capability flags: pinnable document activity, document paths, a
 * default style sheet and chart settings for new series.
 */
using ZallaRen.WpfClient;

namespace Belnetor.MainApp
{
	public class ApplicationCapabilities : IApplicationCapabilities
	{
		public DocumentActivity DocumentActivity => DocumentActivity.Pinnable;

		public bool UsesDocumentPaths => true;
		public bool SupportsClosingReadOnlyDocumentsPrompt { get; }
		public bool SupportsDefaultStyleSheet => true;
		public bool SupportsChartSettingsForNewSeries => true;
	}
}
