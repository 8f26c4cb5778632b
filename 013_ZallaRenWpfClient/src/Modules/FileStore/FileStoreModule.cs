using Prism.Ioc;
using Prism.Modularity;
using ZallaRen.WpfClient.Modules.FileStore.Views;

namespace ZallaRen.WpfClient.Modules.FileStore;

/// <summary>
/// The module that the module catalogs name as FileStoreModule.
/// </summary>
public sealed class FileStoreModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.Register<IFileStoreController, FileStoreController>();
        containerRegistry.Register<IFileStoreView, FileStoreView>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
