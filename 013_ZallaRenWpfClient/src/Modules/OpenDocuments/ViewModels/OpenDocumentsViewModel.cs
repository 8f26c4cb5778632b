using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.OpenDocuments.ViewModels
{
	/// <summary>
	/// The list of an activity's open documents. Selecting one entry makes its document the active
	/// one; the selected entries are the parameter of the list's commands (close all others, locate
	/// in the document tree).
	/// </summary>
	public sealed class OpenDocumentsViewModel : ViewModel<IView<OpenDocumentsViewModel>>
	{
		private readonly IDocumentCollection m_documents;

		public OpenDocumentsViewModel(IView<OpenDocumentsViewModel> view, IDocumentCollection documents)
			: base(view)
		{
			m_documents = documents;
			Items = new ObservableCollection<OpenDocumentItemViewModel>(documents.Select(d => new OpenDocumentItemViewModel(d)));
			documents.CollectionChanged += HandleDocumentsChanged;
			view.Model = this;
		}

		public ObservableCollection<OpenDocumentItemViewModel> Items { get; }

		public Collection<OpenDocumentItemViewModel> SelectedItems { get; } = new Collection<OpenDocumentItemViewModel>();

		public void Activate(OpenDocumentItemViewModel item) => m_documents.ActiveDocument = item.Document;

		private void HandleDocumentsChanged(object? sender, NotifyCollectionChangedEventArgs e)
		{
			// The entries follow the collection in its order; an entry whose document closed leaves
			// the selection too.
			var items = m_documents.Select(d => Items.FirstOrDefault(i => i.Document == d) ?? new OpenDocumentItemViewModel(d)).ToList();
			Items.Clear();
			items.ForEach(Items.Add);
			foreach (var closed in SelectedItems.Where(i => !items.Contains(i)).ToList())
				SelectedItems.Remove(closed);
		}
	}
}
