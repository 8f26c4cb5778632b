using System.Collections.Generic;
using System.Windows;
using ZallaRen.Analytics.Document;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    /// <summary>
    /// Contract shared by key-change dialog view models, covering the two initialization modes and
    /// their window or closing state.
    /// </summary>
    public interface IChangeDocumentKeyMetaViewModel
    {
        void Initialize(ManuscriptDataModel manuscript, IManuscriptViewModel view);

        void Initialize(IManuscriptViewModel view, IReadOnlyCollection<(string, string)> seriesIds, bool duplicateSeries);

        /// <summary>
        /// The window of the dialog that uses this view model
        /// </summary>
        Window Window { get; }

        /// <summary>
        /// Store that, together with ConfigurationName, holds the dialog's settings.
        /// </summary>
        ISettingsRepository SettingsRepository { get; }

        string ConfigurationName { get; }

        /// <summary>
        /// Used by a late-closing dialog. When this is set to true, the dialog will attempt to close.
        /// </summary>
        bool CloseAsap { get; set; }

        /// <summary>
        /// Indicates whether the view model is performing background intialization operations.
        /// </summary>
        bool IsBusy { get; }
    }
}
