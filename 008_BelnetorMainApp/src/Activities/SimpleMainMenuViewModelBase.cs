/*
 * Lets main menu view models receive their dependencies as one record, forward them to the shared
 * base class, and bind themselves as their view's model.
 */
namespace Belnetor.MainApp.Activities;

using ZallaRen.AccountSettings;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Settings;

public sealed record SimpleMainMenuViewModelDependencies<TModel>(
    IView<TModel> View,
    IRecentFilesService RecentFiles,
    IMainViewProperties MainViewProperties,
    IActivityManager ActivityManager,
    ISettingsRepository SettingsRepository,
    IAccountRoleSource AccountRoleSource,
    ProfileProvider ProfileProvider,
    IHelpMenus HelpMenus);

public abstract class SimpleMainMenuViewModelBase<TModel> : MainMenuViewModelBase<IView<TModel>>
    where TModel : SimpleMainMenuViewModelBase<TModel>
{
    /// <summary>
    /// The cast succeeds only when the derived class is itself TModel; the view gets its model
    /// after the base constructor runs.
    /// </summary>
    protected SimpleMainMenuViewModelBase(SimpleMainMenuViewModelDependencies<TModel> dependencies)
        : base(
            dependencies.View,
            dependencies.RecentFiles,
            dependencies.MainViewProperties,
            dependencies.ActivityManager,
            dependencies.SettingsRepository,
            dependencies.AccountRoleSource,
            dependencies.ProfileProvider,
            dependencies.HelpMenus) =>
        dependencies.View.Model = (TModel)this;
}
