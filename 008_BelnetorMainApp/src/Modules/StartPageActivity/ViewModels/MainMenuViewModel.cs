/*
 * Start page variant of the shared main menu. All dependencies go to MainMenuViewModelBase, and
 * the only local step links the view back to this model.
 */
using ZallaRen.AccountSettings;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Settings;
using Belnetor.MainApp.Activities;

namespace Belnetor.MainApp.Modules.StartPageActivity.ViewModels
{
    public sealed class MainMenuViewModel : MainMenuViewModelBase<IView<MainMenuViewModel>>
    {
        public MainMenuViewModel(
            IView<MainMenuViewModel> view,
            IRecentFilesService recentFiles,
            IMainViewProperties mainViewProperties,
            MainApp.Activities.IActivityManager activityManager,
            ISettingsRepository settingsRepository,
            IAccountRoleSource accountRoleSource,
            ProfileProvider profileProvider,
            IHelpMenus helpMenus)
            : base(
                view,
                recentFiles,
                mainViewProperties,
                activityManager,
                settingsRepository,
                accountRoleSource,
                profileProvider,
                helpMenus)
        {
            // Set after the base constructor has run, so the base constructor sees the view before
            // this model is attached to it.
            view.Model = this;
        }
    }
}
