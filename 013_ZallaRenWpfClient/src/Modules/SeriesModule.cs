using Prism.Ioc;
using Prism.Modularity;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.SeriesRevisionHistory;
using ZallaRen.WpfClient.Modules.SeriesRevisionHistory.View;
using ZallaRen.WpfClient.Modules.SeriesRevisionHistory.ViewModel;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules;

/// <summary>
/// The module that the module catalogs name as SeriesModule.
/// </summary>
public sealed class SeriesModule : IModule
{
    private readonly ISettingsRepository m_settingsRepository;

    /// <summary>
    /// The repository comes from the constructor because the dialog's window setting is registered
    /// while types are being registered.
    /// </summary>
    public SeriesModule(ISettingsRepository settingsRepository)
    {
        m_settingsRepository = settingsRepository;
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.Register<ISeriesRevisionHistoryController, SeriesRevisionHistoryController>();
        containerRegistry.Register<ISeriesRevisionHistoryTableLoader, SeriesRevisionHistoryTableLoader>();
        containerRegistry.Register<ISeriesRevisionHistoryTableModel, SeriesRevisionHistoryTableModel>();
        containerRegistry.Register<IDialogView<SeriesRevisionHistoryViewModel>, SeriesRevisionHistoryView>();
        m_settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(
            "SeriesRevisionHistoryViewModel", true,
            RegistryHelper.FormatApplicationStateRegistryKey("Common", "SeriesRevisionHistory"));
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
