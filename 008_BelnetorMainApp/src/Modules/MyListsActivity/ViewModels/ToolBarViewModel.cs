/*
 * Toolbar view model with no state of its own; it only sets itself as its view's model.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

public sealed class ToolBarViewModel : ViewModel<IView<ToolBarViewModel>>
{
    public ToolBarViewModel(IView<ToolBarViewModel> view) : base(view)
    {
        view.Model = this;
    }
}
