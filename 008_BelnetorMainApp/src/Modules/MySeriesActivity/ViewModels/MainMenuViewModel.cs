/*
 * The main menu view model for the MySeries activity. It passes all its services to the shared
 * main menu base and links itself to its view, so the view's bindings find this model.
 */
using ZallaRen.WpfClient.Activities;
using ZallaRen.Settings2;
using Belnetor.MainApp.Activities;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.AccountSettings;
using Belnetor.MainApp.Properties;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.WpfClient.Settings;

namespace Belnetor.MainApp.Modules.MySeriesActivity.ViewModels
{
    public sealed class MainMenuViewModel : MainMenuViewModelBase<ZallaRen.WpfClient.IView<MainMenuViewModel>>
    {

        public MainMenuViewModel(ZallaRen.WpfClient.IView<MainMenuViewModel> view,
            IRecentFilesService recentFiles,
            IMainViewProperties mainViewProperties,
            ISettingsRepository settingsRepository,
            IAccountRoleSource accountRoleSource,
            ProfileProvider profileProvider,
            IActivityManager activityManager,
            IHelpMenus helpMenus)
            : base(view, recentFiles, mainViewProperties, activityManager, settingsRepository, accountRoleSource, profileProvider, helpMenus)
        {
            // assign ourselves to the view
            view.Model = this;
        }
    }
}
