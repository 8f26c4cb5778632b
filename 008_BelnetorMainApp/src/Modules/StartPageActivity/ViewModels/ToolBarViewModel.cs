#nullable enable

using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.StartPageActivity.ViewModels
{
    /// <summary>
    /// Toolbar view model with no state of its own; it only ties itself to its view.
    /// </summary>
    public sealed class ToolBarViewModel : ViewModel<IView<ToolBarViewModel>>
    {
        public ToolBarViewModel(IView<ToolBarViewModel> view) : base(view)
        {
            view.Model = this;
        }
    }
}
