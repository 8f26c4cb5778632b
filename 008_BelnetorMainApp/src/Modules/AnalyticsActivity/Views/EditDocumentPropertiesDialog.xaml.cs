/*
 * Dialog code-behind that keeps its EditDocumentPropertiesViewModel in the WPF DataContext, which
 * is what the XAML bindings resolve against.
 */
#region Using Directives

using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

#endregion

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views
{
    public sealed partial class EditDocumentPropertiesDialog : Dialog, IDialogView<EditDocumentPropertiesViewModel>
    {
        public EditDocumentPropertiesDialog()
        {
            InitializeComponent();
        }

        #region IView<EditDocumentPropertiesViewModel> Members

        public EditDocumentPropertiesViewModel Model
        {
            // This hard cast throws InvalidCastException when DataContext holds another type,
            // though a null DataContext still reads back as null.
            get => (EditDocumentPropertiesViewModel)DataContext;
            set => DataContext = value;
        }

        #endregion
    }
}
