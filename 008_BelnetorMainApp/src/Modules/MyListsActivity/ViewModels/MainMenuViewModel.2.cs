namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
    using ZallaRen.AccountSettings;
    using ZallaRen.Settings2;
    using ZallaRen.WpfClient;
    using ZallaRen.WpfClient.Activities;
    using ZallaRen.WpfClient.Settings;
    using Belnetor.MainApp.Activities;
    using Belnetor.MainApp.Modules.MruBrowser.ViewModels;

    /// <summary>
    ///   A MyListsActivity main menu.
    /// </summary>
    public sealed class MainMenuViewModel : MainMenuViewModelBase<IView<MainMenuViewModel>>
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="MainMenuViewModel"/> class.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="recentFiles">The recent files.</param>
        /// <param name="mainViewProperties">The main view properties.</param>
        /// <param name="activityManager">The activity manager.</param>
        /// <param name="settingsRepository">The settings repository.</param>
        /// <param name="accountRoleSource">The account role source.</param>
        /// <param name="profileProvider">The profile provider.</param>
        /// <param name="helpMenus">The help menus.</param>
        public MainMenuViewModel(IView<MainMenuViewModel> view, IRecentFilesService recentFiles, IMainViewProperties mainViewProperties, IActivityManager activityManager, ISettingsRepository settingsRepository, IAccountRoleSource accountRoleSource, ProfileProvider profileProvider, IHelpMenus helpMenus)
            : base(view, recentFiles, mainViewProperties, activityManager, settingsRepository, accountRoleSource, profileProvider, helpMenus)
        {
            // The view is bound back to this model before any base behaviour is relied on, so
            // bindings in the view resolve against this instance rather than a null model.
            view.Model = this;
        }
    }
}
