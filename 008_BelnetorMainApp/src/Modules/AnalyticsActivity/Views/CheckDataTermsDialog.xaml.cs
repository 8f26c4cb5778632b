using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views
{
    /// <summary>
    /// The data terms of a chart's series: their summary and the terms of each series.
    /// </summary>
    public sealed partial class CheckDataTermsDialog : Dialog, IDialogView<CheckDataTermsViewModel>
    {
        public CheckDataTermsDialog()
        {
            InitializeComponent();
        }

        public CheckDataTermsViewModel Model
        {
            get => DataContext as CheckDataTermsViewModel;
            set => DataContext = value;
        }
    }
}
