/*
 * Dialog view for entity information, which can be closed from code.
 */
using ZallaRen.WpfClient.Modules.EntityInformation.ViewModel;
using System.Windows;

namespace ZallaRen.WpfClient.Modules.EntityInformation {
	public interface IEntityInformationView : IDialogView<EntityInformationViewModel> {
		void Close();
	}
}
