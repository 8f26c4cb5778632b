/*
 * Code-behind for a WPF user control that shows a DocumentCollectionViewModel, kept in DataContext
 * and exposed as Model for IView.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using System.Windows.Controls;

namespace Belnetor.MainApp.Modules.MyTemplatesActivity.Views
{
    /// <summary>
    /// Interaction logic for MyTemplatesDocumentCollectionView.xaml
    /// </summary>
    public partial class MyTemplatesDocumentCollectionView : UserControl, IView<DocumentCollectionViewModel>
    {
        public MyTemplatesDocumentCollectionView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting Model replaces DataContext, which WPF passes down to child elements that set
        /// none of their own.
        /// </summary>
        public DocumentCollectionViewModel Model { get => (DocumentCollectionViewModel)DataContext; set => DataContext = value; }
    }
}
