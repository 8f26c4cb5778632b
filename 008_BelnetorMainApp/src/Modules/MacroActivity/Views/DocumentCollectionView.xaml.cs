/*
 * A WPF user control whose view model lives in its DataContext, so the Model property and XAML
 * bindings share one source.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using System.Windows.Controls;

namespace Belnetor.MainApp.Modules.MacroActivity.Views
{
    /// <summary>
    /// Interaction logic for DocumentCollectionView.xaml
    /// </summary>
    public sealed partial class DocumentCollectionView : UserControl, IView<DocumentCollectionViewModel>
    {
        public DocumentCollectionView()
        {
            InitializeComponent();
        }

        public DocumentCollectionViewModel Model
        {
            // Returns null if DataContext is unset or holds another type.
            get { return DataContext as DocumentCollectionViewModel; }
            set { DataContext = value; }
        }
    }
}
