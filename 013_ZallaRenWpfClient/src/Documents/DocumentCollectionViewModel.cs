using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// View model of an activity's document list (the view holds a <see cref="Controls.DocumentTabControl"/>,
	/// in which the document controller shows each document's view).
	/// </summary>
	public sealed class DocumentCollectionViewModel : ViewModel<IView<DocumentCollectionViewModel>>
	{
		public DocumentCollectionViewModel(IView<DocumentCollectionViewModel> view, IDocumentCollection documents)
			: base(view)
		{
			Documents = documents;
			view.Model = this;
		}

		public IDocumentCollection Documents { get; }
	}
}
