using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views
{
    /// <summary>
    /// Refreshes a chart resource and opens it when refreshed.
    /// </summary>
    public sealed partial class ChartResourceRefreshDialog : Dialog, IDialogView<ChartResourceRefreshDialogViewModel>
    {
        public ChartResourceRefreshDialog()
        {
            InitializeComponent();
        }

        public ChartResourceRefreshDialogViewModel Model
        {
            get => DataContext as ChartResourceRefreshDialogViewModel;
            set => DataContext = value;
        }
    }
}
