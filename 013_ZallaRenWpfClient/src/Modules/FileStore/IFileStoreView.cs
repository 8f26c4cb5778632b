/*
 * File store dialog view that can be hidden, shown again or closed.
 */
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;

namespace ZallaRen.WpfClient.Modules.FileStore {
	public interface IFileStoreView : IDialogView<FileStoreViewModel> {
		void HideDialog();
		void UnhideDialog();
		void Close();
	}
}
