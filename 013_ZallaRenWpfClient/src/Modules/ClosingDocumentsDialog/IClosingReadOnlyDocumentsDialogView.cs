/*
 * Dialog view for closing read-only documents, which can be closed from code.
 */
namespace ZallaRen.WpfClient.Modules.ClosingDocumentsDialog {
	public interface IClosingReadOnlyDocumentsDialogView : IDialogView<ClosingReadOnlyDocumentsDialogViewModel> {
		void Close();
	}
}
