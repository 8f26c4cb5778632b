/*
 * Registers the favourites panel's view, the favourites repository as one shared instance, and the
 * controller that adds favourites; initialisation does nothing more.
 */
using Prism.Ioc;
using Prism.Modularity;
using ZallaRen.WpfClient.Controls;

namespace ZallaRen.WpfClient.Modules.EntityFavorites;

/// <summary>
/// The module that the module catalogs name as EntityFavoritesModule.
/// </summary>
public sealed class EntityFavoritesModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.Register<IView<EntityFavoritesViewModel>, GenericView<EntityFavoritesViewModel>>();
        // A singleton because the repository caches its load: the panel and the edit controller
        // then share one load and see what the other saved, where separate instances would each
        // read storage afresh.
        containerRegistry.RegisterSingleton<IRemoteSettingsRepository<IFavoriteSettings>, RemoteFavoriteSettingsRepository>();
        containerRegistry.Register<IEditEntityFavoriteController, EditEntityFavoriteController>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
