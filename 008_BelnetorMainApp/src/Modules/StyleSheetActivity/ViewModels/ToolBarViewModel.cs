/*
 * Empty toolbar view model that only binds itself to its view.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.StyleSheetActivity.ViewModels
{
  public sealed class ToolBarViewModel : ViewModel<IView<ToolBarViewModel>>
  {
    public ToolBarViewModel(IView<ToolBarViewModel> view)
      : base(view)
    {
      view.Model = this;
    }
  }
}
