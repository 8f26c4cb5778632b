using CommunityToolkit.Mvvm.Input;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.ClosingDocumentsDialog
{
	/// <summary>
	/// Warns that changed read-only documents close without their changes.
	/// </summary>
	public sealed class ClosingReadOnlyDocumentsDialogViewModel : WindowViewModelBase<IClosingReadOnlyDocumentsDialogView>
	{
		public ClosingReadOnlyDocumentsDialogViewModel(IClosingReadOnlyDocumentsDialogView view)
			: base(view, "ClosingReadOnlyDocumentsDialog")
		{
			view.Model = this;
			CloseCommand = new RelayCommand(() => View.Close(true));
			CancelCommand = new RelayCommand(() => View.Close(false));
		}

		public IReadOnlyList<DocumentHeaderInfo> Items { get; set; } = new List<DocumentHeaderInfo>();

		public RelayCommand CloseCommand { get; }

		public RelayCommand CancelCommand { get; }
	}
}
