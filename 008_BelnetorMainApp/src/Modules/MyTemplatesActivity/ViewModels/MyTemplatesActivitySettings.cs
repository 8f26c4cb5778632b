/*
 * Holds the per-user choice of template repositories and persists it through the auto-save
 * settings base class; the store view model both reads and writes it.
 */
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.MyTemplatesActivity.ViewModels
{
    public sealed class MyTemplatesActivitySettings : AutoSaveSettingsViewModel
    {
        public MyTemplatesActivitySettings(
            ILogger logger,
            ZallaRen.Common.IErrorSink errorSink,
            ISettingsMetadata metadata,
            ISettingsSource settingsSource)
            : base(logger, errorSink, metadata, settingsSource, true)
        {

        }

        /// <summary>
        /// Holds root directory strings. The store view model writes it on each folder selection
        /// change and reads it on load to mark those folders as included.
        /// </summary>
        [Setting("private")]
        [SuppressMessage("Design", "CA1819:Properties should not return arrays", Justification = "Is used to serialize to settings and there for we dont want it to be immutable")]
        public string[] SelectedRepositories
        {
            get => GetValue<string[]>();
            set => SetValue(value);
        }
    }
}
