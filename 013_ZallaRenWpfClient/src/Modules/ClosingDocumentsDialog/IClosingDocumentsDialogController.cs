/*
 * Shows closing dialogs either for unsaved documents or for read-only document headers, each
 * returning a nullable result; OneDocumentCancelled can be read afterwards to learn whether one
 * document was cancelled.
 */
using ZallaRen.WpfClient.ViewModels;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.ClosingDocumentsDialog {
	public interface IClosingDocumentsDialogController {
		bool? ShowDialog(IEnumerable<UnsavedFileDocument> items);

		bool? ShowReadOnlyDialog(IEnumerable<DocumentHeaderInfo> items);

		bool OneDocumentCancelled { get; }
	}
}
