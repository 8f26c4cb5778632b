/*
 * Toolbar view model for the macro activity; it only attaches itself to its view as that view's
 * model.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.MacroActivity.ViewModels
{
    public sealed class ToolBarViewModel : ViewModel<IView<ToolBarViewModel>>
    {
        public ToolBarViewModel(IView<ToolBarViewModel> view) : base(view)
        {
            view.Model = this;
        }
    }
}
