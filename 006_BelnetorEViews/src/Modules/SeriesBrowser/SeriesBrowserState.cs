/*
 * Holds the series browser dialog's saved layout, which is read and written through the settings
 * base class over the given settings source.
 */
using System.Collections.Generic;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Settings;

namespace Belnetor.EViews.Modules.SeriesBrowser
{
    public sealed class SeriesBrowserState : SettingsViewModel, ISeriesBrowserState
    {
        public SeriesBrowserState(ILogger logger, ISettingsMetadata metadata, ISettingsSource settingsSource)
            : base(logger, metadata, settingsSource, true)
        {
        }

        /// <summary>
        /// The splitter position is 300 until a stored value replaces it, and the getter's cast
        /// expects the stored value to be a double.
        /// </summary>
        [Setting(300.0)]
        public double SplitterPosition
        {
            get => (double)GetValue(nameof(SplitterPosition))!;
            set => SetValue(value, nameof(SplitterPosition));
        }

        /// <summary>
        /// Column widths keyed by string live in a plain dictionary, not in GetValue and SetValue
        /// like the splitter position.
        /// </summary>
        public IDictionary<string, double> ColumnWidth { get; } = new Dictionary<string, double>();
    }
}
