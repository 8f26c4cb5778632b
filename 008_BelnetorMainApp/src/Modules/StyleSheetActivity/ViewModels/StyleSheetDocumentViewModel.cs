using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.StyleSheetActivity.ViewModels
{
  /// <summary>
  /// A style sheet document on screen: its manuscript, whose charts show the styles; the tab shows
  /// the document's name.
  /// </summary>
  public sealed class StyleSheetDocumentViewModel : ViewModel<IView<StyleSheetDocumentViewModel>>, IDocumentViewModel, IHeaderInfoProvider<string>
  {
    public StyleSheetDocumentViewModel(IView<StyleSheetDocumentViewModel> view, IManuscriptViewModel manuscriptViewModel, IDocument document)
      : base(view)
    {
      ViewModel = manuscriptViewModel;
      Document = document;
      view.Model = this;
    }

    public IDocument Document { get; }

    public IManuscriptViewModel ViewModel { get; }

    object IDocumentViewModel.View => View;

    public string HeaderInfo => Document.Name ?? string.Empty;
  }
}
