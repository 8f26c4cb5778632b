namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
  using System.ComponentModel;
  using ZallaRen.WpfClient;
  using ZallaRen.WpfClient.Documents;
  using ZallaRen.WpfClient.Infrastructure;
  using ZallaRen.WpfClient.ViewModels;

  /// <summary>
  ///   A MyLists document.
  /// </summary>
  public class MyListDocumentViewModel : ViewModel<IView<MyListDocumentViewModel>>, IDocumentViewModel, IHeaderInfoProvider<DocumentHeaderInfo>
  {
    /// <summary>
    ///   Initializes a new instance of the <see cref="MyListDocumentViewModel"/> class.
    /// </summary>
    /// <param name="view">The view.</param>
    /// <param name="document">The document.</param>
    /// <param name="model">The model.</param>
    public MyListDocumentViewModel(IView<MyListDocumentViewModel> view, MyListDocument document, MyListViewModel model)
        : base(view)
    {
      // Header info depends on the document's name and path, so changes to either are forwarded as
      // a HeaderInfo change below.
      Model = model;
      MyDocument = document;

      // The handler is attached to the document and nothing shown detaches it, so the document
      // keeps this view model reachable while it lives.
      document.PropertyChanged += HandleDocumentChanged;
      view.Model = this;
    }

    /// <inheritdoc/>
    public DocumentHeaderInfo HeaderInfo => MyDocument.Resolver.Resolve<DocumentHeaderInfo>().Initialize(MyDocument.Name, MyDocument.Path, MyDocument.State);

    /// <inheritdoc/>
    public IDocument Document => MyDocument;

    /// <summary>
    ///   Gets the document.
    /// </summary>
    public MyListDocument MyDocument { get; }

    /// <summary>
    ///   Gets the model.
    /// </summary>
    public MyListViewModel Model { get; }

    object IDocumentViewModel.View => View;

    private void HandleDocumentChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only Name and Path trigger a refresh; a State change alone does not re-raise HeaderInfo.
      if (e.PropertyName == nameof(Document.Name) || e.PropertyName == nameof(MyDocument.Path))
        OnPropertyChanged(nameof(HeaderInfo));
    }
  }
}
