/*
 * Dialog view over ClosingDialogViewModel that can also be closed from code.
 */
namespace ZallaRen.WpfClient.Modules.ClosingDialog {
	public interface IClosingDialogView : IDialogView<ClosingDialogViewModel> {
		void Close();
	}
}
