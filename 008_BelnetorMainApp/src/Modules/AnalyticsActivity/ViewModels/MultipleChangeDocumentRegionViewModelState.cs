/*
 * Exposes one layout setting, the location selector tree height, which is stored and read through
 * the settings base class under a string key.
 */
using System.Windows;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{

    public class MultipleChangeDocumentRegionViewModelState : AutoSaveSettingsViewModel
    {
        #region Properties

        [Setting("*")]
        public GridLength LocationSelectorTreeHeight
        {
            // Both accessors must use the same key, and the stored value must be a GridLength or
            // the cast throws.
            get => (GridLength)GetValue("LocationSelectorTreeHeight");
            set => SetValue(value, "LocationSelectorTreeHeight");
        }

        #endregion

        #region Constructors

        public MultipleChangeDocumentRegionViewModelState(ILogger logger,  IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource)
            : base(logger, errorSink, metadata, settingsSource, true)
        {
        }

        #endregion
    }
}
