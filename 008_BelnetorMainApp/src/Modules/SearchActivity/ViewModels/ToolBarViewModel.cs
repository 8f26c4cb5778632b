/*
 * Minimal toolbar view model for the search activity that only attaches itself to its view as the
 * model.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.SearchActivity.ViewModels;

public sealed class ToolBarViewModel : ViewModel<IView<ToolBarViewModel>>
{
    public ToolBarViewModel(IView<ToolBarViewModel> view)
        : base(view)
    {
        view.Model = this;
    }
}
