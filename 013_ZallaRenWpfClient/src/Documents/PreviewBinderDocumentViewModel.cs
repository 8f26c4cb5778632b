/*
 * The view model that shows a preview binder document. It exposes the document's binder model, its
 * view properties and its selection. It starts with the first item of the paged channels selected,
 * and builds the header from the document's name, path and state.
 */
using System.Linq;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// The view model of a preview binder document: the binder's items with the selected one,
	/// whose presentations show their documents.
	/// </summary>
	public sealed class PreviewBinderDocumentViewModel : ViewModel<IView<PreviewBinderDocumentViewModel>>, IDocumentViewModel, IHeaderInfoProvider<DocumentHeaderInfo>
	{
		public PreviewBinderDocumentViewModel(IView<PreviewBinderDocumentViewModel> view, PreviewBinderDocument document, BinderViewProperties properties, BinderSelectionViewModel selection)
			: base(view)
		{
			Document = document;
			Properties = properties;
			Selection = selection;
			// Selects the first item the channels list when paging; with no items, the selection
			// is null.
			Selection.SelectedItem = Properties.Channels.ItemsWhenPaging().FirstOrDefault();
			view.Model = this;
		}

		public PreviewBinderDocument Document { get; }

		public BinderViewModel BinderViewModel => Document.Model;

		public BinderViewProperties Properties { get; }

		public BinderSelectionViewModel Selection { get; }

		/// <summary>
		/// A new header object is built on every read, so it always reflects the document's current
		/// name, path and state.
		/// </summary>
		public DocumentHeaderInfo HeaderInfo => new DocumentHeaderInfo().Initialize(Document.Name, Document.Path, Document.State);

		object IDocumentViewModel.View => View!;
	}
}
