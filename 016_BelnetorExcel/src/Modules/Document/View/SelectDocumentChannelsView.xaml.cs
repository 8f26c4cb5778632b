using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Modules.OutputSettings;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.EmbeddedDataStore;
using Belnetor.Excel.EmbeddedDataStore.Document;
using Belnetor.Excel.Modules.Document.ViewModel;
using Belnetor.Excel.Modules.SeriesAnalysisEditor;
using Belnetor.Excel.Utilities;
using Belnetor.Excel.Modules.SelectSeriesBrowser;
using ZallaRen;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ZallaRen.WindowsClient;
using Prism.Ioc;

namespace Belnetor.Excel.Modules.Document.View
{
    public partial class SelectDocumentChannelsView : ISelectDocumentChannelsView
    {
        public SelectDocumentChannelsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Activates the window so the dialog can be brought to the front.
        /// </summary>
        public void ActivateWindow()
        {
            Activate();
        }

        public SelectDocumentChannelsViewModel? Model
        {
            get { return DataContext as SelectDocumentChannelsViewModel; }
            set
            {
                DataContext = value;
                if (value != null)
                {
                    // The view model's fill-down handler and check, move and cut commands act on
                    // the grid's own selection and rows.
                    value.SelectedItems = ListsGrid.SelectedItems;
                    value.Items = ListsGrid.Items;
                }
            }
        }

        /// <summary>
        /// The analysis tree can't bind its selected item, so the choice is handed to the document.
        /// </summary>
        private void OnAnalysisSelected(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (Model?.Document != null && e.NewValue is SelectableAnalysisViewModel analysis)
            {
                Model.Document.SelectedAnalysis = analysis;
            }
        }

        /// <summary>
        /// Keeps a click in the tree from selecting the combo box item that holds it.
        /// </summary>
        private void OnAnalysisTreeMouseUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// The commands that act on the selected rows are asked again whether they can run.
        /// </summary>
        private void OnChannelsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Model == null)
            {
                return;
            }

            Model.CheckCommand.NotifyCanExecuteChanged();
            Model.UncheckCommand.NotifyCanExecuteChanged();
            Model.CutCommand.NotifyCanExecuteChanged();
            Model.MoveUpCommand.NotifyCanExecuteChanged();
            Model.MoveDownCommand.NotifyCanExecuteChanged();
            Model.ReplaceBlankWithChannelCommand.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// A cell reference pasted into the start or end date goes to the model, which sets it on
        /// the picker; other text is pasted as usual.
        /// </summary>
        private void OnCellReferencePasting(object sender, DataObjectPastingEventArgs e)
        {
            var paste = new RoutedEventArgs(e.RoutedEvent, sender);
            Model?.CellReferencePasteCommand.Execute(paste);
            if (paste.Handled)
            {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// This dialog does not show error notifications.
        /// </summary>
        public override bool AllowErrorNotification => false;
    }
}
