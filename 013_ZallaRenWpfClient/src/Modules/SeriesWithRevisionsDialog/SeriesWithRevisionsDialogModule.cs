/*
 * Registers the debug dialog's pieces when the module loads: the controller as a singleton, the
 * dialog view for its view model type, and a registry-backed window position setting. Nothing runs
 * at initialization.
 */
using System.Collections.Generic;
using Prism.Ioc;
using Prism.Modularity;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.SeriesWithRevisionsDialog.View;
using ZallaRen.WpfClient.Modules.SeriesWithRevisionsDialog.ViewModel;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.SeriesWithRevisionsDialog;

public sealed class SeriesWithRevisionsDialogModule : IModule
{
    private readonly ISettingsRepository m_settingsRepository;

    public SeriesWithRevisionsDialogModule(ISettingsRepository settingsRepository)
    {
        m_settingsRepository = settingsRepository;
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterSingleton
            <ISeriesWithRevisionsDebugDialogController, SeriesWithRevisionsDebugDialogController>();

        // The setting is keyed by the view model's name and stored under the Common
        // application-state registry key. It starts at Height 620 and Width 860 when nothing has
        // been stored yet.
        m_settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(
            "SeriesWithRevisionsDebugDialogViewModel",
            true,
            RegistryHelper.FormatApplicationStateRegistryKey("Common", @"SeriesEditor\CalculatedSeriesDialog"),
            new Dictionary<string, object>
            {
                {"Height", 620.0},
                {"Width", 860.0}
            });

        containerRegistry.Register<IDialogView<SeriesWithRevisionsDebugDialogViewModel>,
            SeriesWithRevisionsDebugDialogView>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
