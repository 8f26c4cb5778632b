/*
 * Keeps the MySeries series-provider layout state, the width of its left pane, as a setting that
 * the base class saves automatically.
 */
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Belnetor.MainApp.Modules.MySeriesActivity
{
    public sealed class SeriesProviderViewModelState : ZallaRen.WpfClient.ViewModels.AutoSaveSettingsViewModel, ISeriesProviderViewModelState
    {
        public SeriesProviderViewModelState(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource) : base(logger, errorSink, metadata, settingsSource, true)
        {
        }

        /// <summary>
        /// The setting's default is given as "*". Reads and writes go through the base class's
        /// GetValue and SetValue rather than a field.
        /// </summary>
        [Setting("*")]
        public GridLength LeftWidth { get => (GridLength)GetValue(); set => SetValue(value); }
    }
}
