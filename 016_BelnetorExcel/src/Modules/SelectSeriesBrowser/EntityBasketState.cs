/*
 * Persists the entity grid's column widths as settings, storing and reading each value by key
 * through the SettingsViewModel base.
 */
using Belnetor.Excel.Core.EmbeddedDataStore;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Settings;
using System.Collections.Generic;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    // ReSharper disable once InconsistentNaming
    public sealed class EntityBasketState : SettingsViewModel, IEntityBasketState
    {
        public EntityBasketState(ILogger logger, ISettingsMetadata metadata, ISettingsSource settingsSource)
            : base(logger, metadata, settingsSource, fireAndForget: true)
        {
        }

        /// <summary>
        /// When nothing is stored, the title column starts at 300.
        /// </summary>
        [Setting(300.0)]
        public double TitleColumnWidth
        {
            get { return (double)GetValue("TitleColumnWidth"); }
            set { SetValue(value, "TitleColumnWidth"); }
        }

        public void Save()
        {
            // Save blocks the calling thread until the asynchronous save completes.
            SaveCore().Wait();
        }

        [Setting(double.NaN, UseDefault = true)]
        public IDictionary<string, double> ColumnWidth
        {
            // Only a getter exists, so callers change widths by editing the returned dictionary.
            get { return (IDictionary<string, double>)GetValue("ColumnWidth"); }
        }
    }
}
