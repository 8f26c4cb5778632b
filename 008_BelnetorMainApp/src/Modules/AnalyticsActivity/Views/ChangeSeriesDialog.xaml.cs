using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views
{
    /// <summary>
    /// Replaces the series of a document: each series with the one chosen for it.
    /// </summary>
    public sealed partial class ChangeSeriesDialog : Dialog, IDialogView<ChangeSeriesViewModel>
    {
        public ChangeSeriesDialog()
        {
            InitializeComponent();
        }

        public ChangeSeriesViewModel Model
        {
            get => DataContext as ChangeSeriesViewModel;
            set => DataContext = value;
        }
    }
}
