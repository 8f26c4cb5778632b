/*
 * Holds view options for the analytics activity that are saved automatically. Each property reads
 * and writes through the auto-saving settings base, and its Setting attribute gives the default.
 */
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity {
  public sealed class AnalyticsViewState : AutoSaveSettingsViewModel, IAnalyticsViewState {
    public AnalyticsViewState(ILogger logger, ZallaRen.Common.IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource) : base(logger, errorSink, metadata, settingsSource, true) { }

    /// <summary>
    /// Defaults to Automatic.
    /// </summary>
    [Setting(CommentsFieldMode.Automatic)]
    public CommentsFieldMode CommentsFieldMode { get => (CommentsFieldMode)GetValue(); set => SetValue(value); }

    /// <summary>
    /// The analysis tree starts expanded by default.
    /// </summary>
    [Setting(false)]
    public bool IsAnalysisTreeCollapsed { get => (bool)GetValue(); set => SetValue(value); }

    /// <summary>
    /// The browse tree is pinned by default.
    /// </summary>
    [Setting(true)]
    public bool IsBrowseTreePinned { get => (bool)GetValue(); set => SetValue(value); }
  }
}
