/*
 * Main menu view model for the macro activity. All menu behavior is inherited from the main menu
 * base class, which receives every constructor dependency unchanged. The constructor only binds
 * the view to this instance.
 */
using ZallaRen.Attributes;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.Security.AccessControl;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.AutoRecovery;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.Execution;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Infrastructure;
using Belnetor.MainApp.Modules.MacroActivity.DataStorage;
using Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage;
using Belnetor.MainApp.Modules.MacroActivity.ViewModels;
using System.ComponentModel.Composition;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.Providers.Macro;
using System.Windows;

namespace Belnetor.MainApp.Modules.MacroActivity.ViewModels
{
    /// <summary>
    /// Sealed; it adds no members beyond the base, so any change to menu behavior belongs in
    /// MainMenuViewModelBase.
    /// </summary>
    public sealed class MainMenuViewModel : MainMenuViewModelBase<IView<MainMenuViewModel>>
    {
        public MainMenuViewModel(IView<MainMenuViewModel> view, IRecentFilesService recentFiles, IMainViewProperties mainViewProperties, IActivityManager activityManager, ISettingsRepository settingsRepository, IAccountRoleSource accountRoleSource, ProfileProvider profileProvider, IHelpMenus helpMenus)
            : base(view, recentFiles, mainViewProperties, activityManager, settingsRepository, accountRoleSource, profileProvider, helpMenus)
        {
            // The view is bound after the base constructor has run, so the base is fully set up
            // when bindings first read it.
            view.Model = this;
        }
    }
}
