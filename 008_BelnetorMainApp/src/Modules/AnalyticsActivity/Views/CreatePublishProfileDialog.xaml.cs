using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views
{
    /// <summary>
    /// Interaction logic for CreatePublishProfileDialog.xaml
    /// </summary>
    public partial class CreatePublishProfileDialog : Dialog, IDialogView<CreatePublishProfileViewModel>
    {
        public CreatePublishProfileDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Here "as" gives null both when DataContext is empty and when it holds another type, so
        /// callers must check for null rather than catch an exception.
        /// </summary>
        public CreatePublishProfileViewModel Model { get { return this.DataContext as CreatePublishProfileViewModel; } set { this.DataContext = value; } }
    }
}
