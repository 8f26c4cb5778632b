using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.Newsfeed;

/// <summary>
/// The module that the module catalogs name as NewsfeedModule.
/// </summary>
public sealed class NewsfeedModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.Register<INewsfeedDownloader, NewsfeedDownloader>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
