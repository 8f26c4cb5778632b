/*
 * The Publish web activity's main menu view model; it adds nothing to its base class except
 * linking its view back to itself.
 */
using ZallaRen.AccountSettings;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Settings;
using Belnetor.MainApp.Activities;

namespace Belnetor.MainApp.Modules.PublishWebActivity.ViewModels
{
    public sealed class MainMenuViewModel : MainMenuViewModelBase<IView<MainMenuViewModel>>
    {
        public MainMenuViewModel(IView<MainMenuViewModel> view, IRecentFilesService recentFiles,
            IMainViewProperties mainViewProperties, IActivityManager activityManager,
            ISettingsRepository settingsRepository, IAccountRoleSource accountRoleSource, ProfileProvider profileProvider, IHelpMenus helpMenus)
            : base(view, recentFiles, mainViewProperties, activityManager, settingsRepository, accountRoleSource, profileProvider, helpMenus)
        {
            // Setting the view's Model binds the injected view to this instance, so the view
            // returned by the activity's CreateMenu is already bound to it.
            view.Model = this;
        }
    }
}
