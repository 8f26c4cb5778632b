/*
 * View bound to MultipleSearchActivityViewModel through IView, adding one FocusSearch call for
 * callers.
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
