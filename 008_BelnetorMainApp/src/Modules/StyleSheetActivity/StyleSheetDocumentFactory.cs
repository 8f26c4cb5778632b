using ZallaRen.WpfClient.Documents;
using Unity;

namespace Belnetor.MainApp.Modules.StyleSheetActivity
{
  /// <summary>
  /// Makes the style sheet documents of the activity, each with its own manuscript, in a child of
  /// the module's container (whose registrations give the document's view model and chart views).
  /// </summary>
  public sealed class StyleSheetDocumentFactory : ManuscriptDocumentFactory<StyleSheetDocument>
  {
    public StyleSheetDocumentFactory(IUnityContainer container)
      : base(container)
    {
    }
  }
}
