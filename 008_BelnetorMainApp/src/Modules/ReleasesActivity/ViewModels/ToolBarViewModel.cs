/*
 * Empty toolbar view model for the releases activity; it only sets itself as its view's model.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.ReleasesActivity.ViewModels;

public sealed class ToolBarViewModel : ViewModel<IView<ToolBarViewModel>>
{
    public ToolBarViewModel(IView<ToolBarViewModel> view)
        : base(view)
    {
        view.Model = this;
    }
}
