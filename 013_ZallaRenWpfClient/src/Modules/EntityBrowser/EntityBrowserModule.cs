/*
 * Registers the entity browser's macro provider, browse catalog, browse view model and its generic
 * view with the container; initialization adds nothing.
 */
using Prism.Ioc;
using ZallaRen.Browse.TreeModel;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.EntityBrowser;

/// <summary>
/// The module that the module catalogs name as EntityBrowserModule.
/// </summary>
public sealed class EntityBrowserModule : IModule
{
    /// <summary>
    /// Each Register is a transient registration in Prism, so every resolve creates a new instance.
    /// </summary>
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.Register<IAvailableMacrosProvider, AvailableMacrosProvider>();
        containerRegistry.Register<IBrowseCatalog, BrowseCatalog>();
        containerRegistry.Register<IEntityBrowseViewModel, EntityBrowseViewModel>();
        containerRegistry.Register<IView<IEntityBrowseViewModel>, GenericView<IEntityBrowseViewModel>>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
