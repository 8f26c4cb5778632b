/*
 * Dialog view for errors, which can be closed from code.
 */
using ZallaRen.WpfClient.Modules.ErrorNotification;
using System.Windows;

namespace ZallaRen.WpfClient.Modules.ErrorNotification {
	public interface IErrorsDialogView : IDialogView<ErrorsDialogViewModel> {
		void Close();
	}
}
