/*
 * View contract bound to MultipleSearchActivityViewModel that can also put focus on its search.
 */
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.SearchActivity.ViewModels;

namespace Belnetor.MainApp.Modules.SearchActivity
{
    public interface IMultipleSearchActivityView : IView<MultipleSearchActivityViewModel>
    {
        void FocusSearch();
    }
}
