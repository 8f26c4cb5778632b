/*
 * A toolbar view model for the Watchlist activity: it makes itself the model of its view and
 * exposes that view untyped through IToolBarViewModel.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.WatchlistActivity;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.WatchlistActivity.ViewModels
{
    public sealed class ToolBarViewModel : ViewModel<IView<ToolBarViewModel>>, IToolBarViewModel
    {
        public ToolBarViewModel(IView<ToolBarViewModel> view) : base(view)
        {
            view.Model = this;
        }

        object IToolBarViewModel.View => View;
    }
}
