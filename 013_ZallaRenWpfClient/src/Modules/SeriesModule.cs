using Prism.Ioc;
using Prism.Modularity;
using ZallaRen.WpfClient.Modules.SeriesRevisionHistory;
using ZallaRen.WpfClient.Modules.SeriesRevisionHistory.ViewModel;

namespace ZallaRen.WpfClient.Modules;

/// <summary>
/// The module that the module catalogs name as SeriesModule.
/// </summary>
public sealed class SeriesModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.Register<ISeriesRevisionHistoryController, SeriesRevisionHistoryController>();
        containerRegistry.Register<ISeriesRevisionHistoryTableLoader, SeriesRevisionHistoryTableLoader>();
        containerRegistry.Register<ISeriesRevisionHistoryTableModel, SeriesRevisionHistoryTableModel>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
