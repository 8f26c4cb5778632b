using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.MacroActivity;

/// <summary>
/// The macro open and save-as dialogs' state, saved through the settings source: the repository
/// that was last selected in them (none until one is chosen).
/// </summary>
public sealed class MacroActivityViewState : AutoSaveSettingsViewModel, IMacroActivityViewState
{
    public MacroActivityViewState(
        ILogger logger,
        IErrorSink errorSink,
        ISettingsMetadata metadata,
        ISettingsSource settingsSource)
        : base(logger, errorSink, metadata, settingsSource, true)
    {
    }

    [Setting]
    public string? SelectedRepository
    {
        get => (string?)GetValue(nameof(SelectedRepository));
        set => SetValue(value, nameof(SelectedRepository));
    }
}
