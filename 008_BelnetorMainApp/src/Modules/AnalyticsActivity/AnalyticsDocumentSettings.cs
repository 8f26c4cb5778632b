/*
 * Holds two layout sizes for the analytics document, a tree width and a comments height, as
 * settings on an auto-save settings base class, exposed through IAnalyticsDocumentState. Each
 * property reads and writes a base-class value keyed by its own name.
 */
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.Logging;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Logging;


namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    public sealed class AnalyticsDocumentSettings : 
        AutoSaveSettingsViewModel,
        IAnalyticsDocumentState
    {
        public AnalyticsDocumentSettings(ILogger logger,
                                         IErrorSink errorSink,
                                         ISettingsMetadata metadata,
                                         ISettingsSource settingsSource)
            : base(logger,
                   errorSink,
                   metadata,
                   settingsSource,
                   true)
        {
        }

        /// <summary>
        /// The attribute argument is a double literal, matching the property type that the getter
        /// casts to.
        /// </summary>
        [Setting(200d)]
        public double TreeWidth
        {
            // The key is nameof(TreeWidth), so renaming the property also changes the key of the
            // stored setting.
            get => (double)GetValue(nameof(TreeWidth));
            set => SetValue(value, nameof(TreeWidth));
        }

        [Setting(100d)]
        public double CommentsHeight
        {
            get => (double)GetValue(nameof(CommentsHeight));
            set => SetValue(value, nameof(CommentsHeight));
        }
    }    
}
