/*
 * Dialog code-behind whose typed Model property reads and writes the WPF DataContext, so bindings
 * declared in the XAML markup see the assigned view model.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views
{
    public sealed partial class CreatePublishedAssetView : Dialog, IDialogView<CreatePublishedAssetViewModel>
    {
        public CreatePublishedAssetView()
        {
            InitializeComponent();
        }

        public CreatePublishedAssetViewModel Model {
            // The cast throws if DataContext holds an object of another type.
            get => (CreatePublishedAssetViewModel)DataContext;
            set => DataContext = value;
        }
    }
}
