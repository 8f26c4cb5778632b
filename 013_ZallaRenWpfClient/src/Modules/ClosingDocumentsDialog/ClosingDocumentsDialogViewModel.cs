using CommunityToolkit.Mvvm.Input;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.ClosingDocumentsDialog
{
	/// <summary>
	/// The documents with unsaved changes when several close at once, each ticked to be saved.
	/// Save saves the ticked ones; a save that the user cancels leaves the dialog with
	/// OneDocumentCancelled set.
	/// </summary>
	public sealed class ClosingDocumentsDialogViewModel : WindowViewModelBase<IClosingDocumentsDialogView>
	{
		public ClosingDocumentsDialogViewModel(IClosingDocumentsDialogView view)
			: base(view, "ClosingDocumentsDialog")
		{
			view.Model = this;
			SaveCommand = new RelayCommand(SaveSelected);
			DontSaveCommand = new RelayCommand(() => View.Close(true));
			CancelCommand = new RelayCommand(() => View.Close(false));
		}

		public IReadOnlyList<Item> Items { get; private set; } = new List<Item>();

		public bool OneDocumentCancelled { get; private set; }

		public RelayCommand SaveCommand { get; }

		public RelayCommand DontSaveCommand { get; }

		public RelayCommand CancelCommand { get; }

		public void Initialize(IEnumerable<UnsavedFileDocument> documents)
		{
			Items = documents.Select(d => new Item(d)).ToList();
			foreach (var item in Items)
				LoadTitle(item);
		}

		/// <summary>
		/// Saves the ticked documents in order and stops at the first one whose save is cancelled.
		/// </summary>
		public void SaveSelected()
		{
			OneDocumentCancelled = Items.Where(i => i.Save).Any(i => i.Document.Save() == CancelResult.Cancel);
			View.Close(true);
		}

		private static async void LoadTitle(Item item)
		{
			item.Title = await item.Document.Title().ConfigureAwait(true);
		}

		public sealed class Item : ViewModelBase
		{
			private string? m_title;
			private bool m_save = true;

			public Item(UnsavedFileDocument document)
			{
				Document = document;
			}

			public UnsavedFileDocument Document { get; }

			public string? Title
			{
				get => m_title;
				set => UpdateProperty(ref m_title, value);
			}

			public bool Save
			{
				get => m_save;
				set => UpdateProperty(ref m_save, value);
			}
		}
	}
}
