/*
 * Dialog code-behind whose Model property reads and writes the WPF DataContext, so assigning a
 * DocumentSeriesDialogViewModel is what binds the dialog's XAML to it.
 */
#region Using Directives

using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

#endregion

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views
{
    public sealed partial class DocumentSeriesDialog : Dialog, IDialogView<DocumentSeriesDialogViewModel>
    {
        public DocumentSeriesDialog()
        {
            InitializeComponent();
        }

        #region IView<DocumentSeriesDialogViewModel> Members

        public DocumentSeriesDialogViewModel Model
        {
            // A DataContext of any other type reads back as null rather than throwing.
            get => DataContext as DocumentSeriesDialogViewModel;
            set => DataContext = value;
        }

        #endregion
    }
}
