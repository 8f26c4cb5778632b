using Prism.Ioc;
using Prism.Modularity;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.EntityBookmarks.ViewModel;

namespace ZallaRen.WpfClient.Modules.EntityBookmarks;

/// <summary>
/// The module that the module catalogs name as EntityBookmarksModule.
/// </summary>
public sealed class EntityBookmarksModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.Register<IView<BookmarksViewModel>, GenericView<BookmarksViewModel>>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
