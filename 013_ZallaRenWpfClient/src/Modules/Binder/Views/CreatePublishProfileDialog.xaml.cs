/*
 * Code-behind for a dialog whose Model property reads and writes its view model through
 * DataContext, which the XAML bindings use.
 */
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Modules.Binder.Views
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
        /// The as cast gives null instead of throwing when DataContext is unset or of another type,
        /// so callers reading Model must handle null.
        /// </summary>
        public CreatePublishProfileViewModel Model { get { return this.DataContext as CreatePublishProfileViewModel; } set { this.DataContext = value; } }
    }
}
