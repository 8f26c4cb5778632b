/*
 * Persists the My Lists activity layout and selection through the auto-saving settings base. Each
 * property reads and writes its value by its own name, and its Setting attribute supplies the
 * default.
 */
using System.Windows;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity;

namespace Belnetor.MainApp.Modules.MyListsActivity
{
    public sealed class MyListsViewModelState : AutoSaveSettingsViewModel, IActivityTabControlState
    {
        public MyListsViewModelState(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource)
            : base(logger, errorSink, metadata, settingsSource, true)
        {
        }

        /// <summary>
        /// A "*" default gives the items column a star width.
        /// </summary>
        [Setting("*")]
        public GridLength ItemsLeft
        {
            get => (GridLength)GetValue(nameof(ItemsLeft));
            set => SetValue(value, nameof(ItemsLeft));
        }

        [Setting("*")]
        public string ItemsHeightUpper
        {
            get => (string)GetValue(nameof(ItemsHeightUpper));
            set => SetValue(value, nameof(ItemsHeightUpper));
        }

        /// <summary>
        /// Read as WPF star sizes, the "*" upper and "4*" lower defaults give the lower area four
        /// fifths of the height.
        /// </summary>
        [Setting("4*")]
        public string ItemsHeightLower
        {
            get => (string)GetValue(nameof(ItemsHeightLower));
            set => SetValue(value, nameof(ItemsHeightLower));
        }
        /// <summary>
        /// A null default means no repository is selected until the user picks one.
        /// </summary>
        [Setting(null)]
        public Mri SelectedRespository
        {
            get => (Mri)GetValue(nameof(SelectedRespository));
            set => SetValue(value, nameof(SelectedRespository));
        }

        /// <summary>
        /// Defaults to the first tab, at index 0.
        /// </summary>
        [Setting(0)]
        public int TabIndex
        {
            get => (int)GetValue(nameof(TabIndex));
            set => SetValue(value, nameof(TabIndex));
        }
    }
}
