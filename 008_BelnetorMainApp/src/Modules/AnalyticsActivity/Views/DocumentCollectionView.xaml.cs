/*
 * Exposes this WPF view's DataContext as a typed view model through the IView contract.
 */
#region Using Directives

using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;

#endregion

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views
{
    public sealed partial class DocumentCollectionView : IView<DocumentCollectionViewModel>
    {
        public DocumentCollectionView()
        {
            InitializeComponent();
        }

        #region IView<DocumentCollectionViewModel> Members

        public DocumentCollectionViewModel Model
        {
            // The "as" cast makes the getter return null both when no DataContext is set and when
            // it holds some other type.
            get => DataContext as DocumentCollectionViewModel;
            set => DataContext = value;
        }

        #endregion
    }
}
