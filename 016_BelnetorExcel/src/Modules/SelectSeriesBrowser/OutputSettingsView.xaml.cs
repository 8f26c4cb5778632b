using System.Windows;
using System.Windows.Controls;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// The output settings of the processed and raw mode panels; its data context is their
    /// <see cref="ProcessingTypeSettingsViewModel"/>.
    /// </summary>
    public partial class OutputSettingsView : UserControl
    {
        public OutputSettingsView()
        {
            InitializeComponent();
        }

        private ProcessingTypeSettingsViewModel Settings => DataContext as ProcessingTypeSettingsViewModel;

        /// <summary>
        /// The titles are made again when the user picks another title mode (not when the box
        /// shows the data set's own).
        /// </summary>
        private void OnTitleModeChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count > 0)
            {
                Settings?.TitleModeChangedCommand.Execute(null);
            }
        }

        /// <summary>
        /// A cell reference pasted into the start or end date goes to the settings, which set it on
        /// the picker; other text is pasted as usual.
        /// </summary>
        private void OnCellReferencePasting(object sender, DataObjectPastingEventArgs e)
        {
            var paste = new RoutedEventArgs(e.RoutedEvent, sender);
            Settings?.CellReferencePasteCommand.Execute(paste);
            if (paste.Handled)
            {
                e.CancelCommand();
            }
        }
    }
}
