/*
 * Dialog view for closing unsaved documents, which can be closed from code.
 */
namespace ZallaRen.WpfClient.Modules.ClosingDocumentsDialog {
	public interface IClosingDocumentsDialogView : IDialogView<ClosingDocumentsDialogViewModel> {
		void Close();
	}
}
