using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views
{
    /// <summary>
    /// The dialog that makes a chart resource of the document's active chart: its title, publish
    /// profile and folder.
    /// </summary>
    public sealed partial class CreateChartResourceView : Dialog, IDialogView<CreateChartResourceViewModel>
    {
        public CreateChartResourceView()
        {
            InitializeComponent();
        }

        public CreateChartResourceViewModel Model
        {
            get => (CreateChartResourceViewModel)DataContext;
            set => DataContext = value;
        }
    }
}
