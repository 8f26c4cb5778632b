/*
 * Code-behind for a task dialog that stores its view model in the data context, so the model can
 * be read and set through the dialog view interface.
 */
using System.Windows;

using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.SearchActivity.ViewModels;

namespace Belnetor.MainApp.Modules.SearchActivity.View
{
    /// <summary>
    /// Interaction logic for SearchCodeSampleDialog.xaml
    /// </summary>
    public partial class SearchCodeSampleDialog : TaskDialog, IDialogView<SearchCodeSampleViewModel>
    {
        #region Construction and Destruction
        public SearchCodeSampleDialog()
        {
            InitializeComponent();
        }

        #endregion
        #region IDialogView<SearchCodeSampleViewModel> Implementation

        public SearchCodeSampleViewModel Model
        {
            // Yields null when the data context is unset or holds another type, because the as
            // cast does not throw.
            get { return DataContext as SearchCodeSampleViewModel; }
            // The assigned view model becomes the source for the dialog's XAML bindings.
            set { DataContext = value; }
        }

        #endregion
    }
}
