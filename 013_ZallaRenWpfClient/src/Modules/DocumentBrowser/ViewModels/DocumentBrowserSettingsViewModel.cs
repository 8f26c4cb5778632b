using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.DocumentBrowser.ViewModels {
	/// <summary>
	/// What the document browser keeps between runs: the default folder it shows.
	/// </summary>
	public sealed class DocumentBrowserSettingsViewModel : AutoSaveSettingsViewModel {
		public DocumentBrowserSettingsViewModel(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource)
			: base(logger, errorSink, metadata, settingsSource, loadImmediately: true) { }

		/// <summary>
		/// The index of the default folder (see <see cref="IDocumentBrowserDefaultFolders"/>).
		/// </summary>
		[Setting(0)]
		public int FolderIndex {
			get => (int)GetValue();
			set => SetValue(value);
		}
	}
}
