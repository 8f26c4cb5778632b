/*
 * Exposes one string setting, LastSelectedWidth, on a settings view model base that is given a
 * logger, error sink, metadata and settings source, and that is asked to load immediately.
 */
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.ChartWidth
{
    public class ChartWidthState : AutoSaveSettingsViewModel, IChartWidthState
    {
        public ChartWidthState(
            ILogger logger,
            IErrorSink errorSink,
            ISettingsMetadata metadata,
            ISettingsSource settingsSource
            ) : base(logger, errorSink, metadata, settingsSource, loadImmediately: true)
        {
        }

        /// <summary>
        /// Storage goes through the base class's value store, and the getter casts whatever that
        /// store returns to string.
        /// </summary>
        [Setting]
        public string LastSelectedWidth
        {
            get { return (string)GetValue(); }
            set { SetValue(value); }
        }
    }
}
