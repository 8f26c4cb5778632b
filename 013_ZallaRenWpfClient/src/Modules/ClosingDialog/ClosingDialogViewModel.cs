using CommunityToolkit.Mvvm.Input;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.ClosingDialog
{
	/// <summary>
	/// Asked when the program closes with documents open: remember them for the next start,
	/// close without remembering, or stay open. KindOfDocument names the documents when one
	/// activity has them open (null for several).
	/// </summary>
	public sealed class ClosingDialogViewModel : WindowViewModelBase<IClosingDialogView>
	{
		public ClosingDialogViewModel(IClosingDialogView view)
			: base(view, "ClosingDialog")
		{
			view.Model = this;
			RememberCommand = new RelayCommand(() => Close(true));
			DontRememberCommand = new RelayCommand(() => Close(false));
			CancelCommand = new RelayCommand(() => View.Close(false));
		}

		private string? m_kindOfDocument;

		public string? KindOfDocument
		{
			get => m_kindOfDocument;
			set
			{
				if (UpdateProperty(ref m_kindOfDocument, value))
					OnPropertyChanged(nameof(Message));
			}
		}

		public string Message => $"Do you want the open {KindOfDocument ?? "document"}s to be opened again the next time you start?";

		/// <summary>
		/// True to remember the open documents, false to forget them; null until chosen.
		/// </summary>
		public bool? Remember { get; private set; }

		public RelayCommand RememberCommand { get; }

		public RelayCommand DontRememberCommand { get; }

		public RelayCommand CancelCommand { get; }

		private void Close(bool remember)
		{
			Remember = remember;
			View.Close(true);
		}
	}
}
