/*
 * A view model for the Watchlist activity's main menu. It passes the view, the recent-files,
 * view-property, activity, settings, account-role, profile and help-menu services unchanged to
 * MainMenuViewModelBase, then makes itself the view's model. The IMainMenuViewModel interface then
 * exposes the base class's View as a plain object.
 */
using ZallaRen.AccountSettings;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.WatchlistActivity;
using ZallaRen.WpfClient.Settings;
using Belnetor.MainApp.Activities;

namespace Belnetor.MainApp.Modules.WatchlistActivity.ViewModels
{
    public sealed class MainMenuViewModel : MainMenuViewModelBase<IView<MainMenuViewModel>>, IMainMenuViewModel
    {
        public MainMenuViewModel(IView<MainMenuViewModel> view,
                                 IRecentFilesService recentFiles,
                                 IMainViewProperties mainViewProperties,
                                 IActivityManager activityManager,
                                 ISettingsRepository settingsRepository,
                                 IAccountRoleSource accountRoleSource, ProfileProvider profileProvider,
                                 IHelpMenus helpMenus) : base(view, recentFiles, mainViewProperties,
                                                              activityManager,
                                                              settingsRepository, accountRoleSource,
                                                              profileProvider,
                                                              helpMenus)
        {
            // The base constructor has already received the view, so the model is attached only
            // after the base class is set up.
            view.Model = this;
        }

        /// <summary>
        /// Explicit implementation, so callers that only hold IMainMenuViewModel get the view
        /// without knowing its generic view type.
        /// </summary>
        object IMainMenuViewModel.View => View;
    }
}
