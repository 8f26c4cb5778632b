/*
 * Toolbar view model for the templates activity; it has no members and only sets itself as its
 * view's model.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.MyTemplatesActivity.ViewModels
{
    public sealed class MyTemplatesToolBarViewModel : ViewModel<IView<MyTemplatesToolBarViewModel>>
    {
        public MyTemplatesToolBarViewModel(IView<MyTemplatesToolBarViewModel> view) : base(view)
        {
            view.Model = this;
        }
    }
}
