using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views
{
    /// <summary>
    /// The change region dialog: the document's series with their region keys, the regions they can
    /// be changed to, and OK, Apply and Close.
    /// </summary>
    public sealed partial class ChangeDocumentRegionDialog : Dialog, IDialogView<ChangeDocumentRegionViewModel>
    {
        public ChangeDocumentRegionDialog()
        {
            InitializeComponent();
        }

        public ChangeDocumentRegionViewModel Model
        {
            get => DataContext as ChangeDocumentRegionViewModel;
            set => DataContext = value;
        }
    }
}
