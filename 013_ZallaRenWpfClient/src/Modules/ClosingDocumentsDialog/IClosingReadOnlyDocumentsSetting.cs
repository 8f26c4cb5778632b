/*
 * Setting that switches the warning on or off when modified documents are closed.
 */
namespace ZallaRen.WpfClient.Modules.ClosingDocumentsDialog {
	public interface IClosingReadOnlyDocumentsSetting {
		bool WarnWhenClosingModifiedDocuments { get; set; }
	}
}
