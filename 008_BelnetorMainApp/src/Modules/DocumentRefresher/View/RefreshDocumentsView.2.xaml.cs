/*
 * Code-behind for a task dialog that stores its view model in DataContext and closes itself with
 * an optional dialog result.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.DocumentRefresher.ViewModel;

namespace Belnetor.MainApp.Modules.DocumentRefresher.View
{
    public sealed partial class RefreshDocumentsView : TaskDialog, IDialogView<RefreshDocumentsViewModel>
    {
        public RefreshDocumentsView()
        {
            InitializeComponent();
        }

        public RefreshDocumentsViewModel Model
        {
            // The as-cast yields null when DataContext holds no RefreshDocumentsViewModel.
            get => DataContext as RefreshDocumentsViewModel;
            set => DataContext = value;
        }

        #region IWindowView

        public override void Close(bool result)
        {
            // The result is recorded only while the dialog is loaded and visible; otherwise it
            // closes without one.
            if (IsLoaded && IsVisible)
                DialogResult = result;
            Close();
        }

        #endregion

    }
}
