/*
 * Holds persisted view state for macro documents, a meta-info panel width, stored through an
 * auto-saving settings base class.
 */
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.MacroActivity.ViewModels;

public sealed class MacroDocumentViewState : AutoSaveSettingsViewModel, IMacroDocumentViewState
{
    public MacroDocumentViewState(
        ILogger logger,
        IErrorSink errorSink,
        ISettingsMetadata metadata,
        ISettingsSource settingsSource)
        : base(logger, errorSink, metadata, settingsSource, true)
    {
    }

    /// <summary>
    /// The width is kept as a string defaulting to "200", read and written through the base class
    /// under the property's name.
    /// </summary>
    [Setting("200")]
    public string MetaInfoWidth
    {
        get => (string)GetValue(nameof(MetaInfoWidth));
        set => SetValue(value, nameof(MetaInfoWidth));
    }
}
