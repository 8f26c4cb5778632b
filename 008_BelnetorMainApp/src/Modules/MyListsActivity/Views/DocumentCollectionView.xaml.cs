/*
 * Code-behind for a user control that loads its markup and exposes its data context as the typed
 * view model.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;

using System.Windows;
using System.Windows.Controls;

namespace Belnetor.MainApp.Modules.MyListsActivity.Views;

/// <summary>
/// Interaction logic for DocumentCollectionView.xaml
/// </summary>
public sealed partial class DocumentCollectionView : UserControl, IView<DocumentCollectionViewModel>
{
    public DocumentCollectionView()
    {
        InitializeComponent();      
    }

    public DocumentCollectionViewModel? Model
    {
        get
        {
            // Null when the data context is unset or another type.
            return DataContext as DocumentCollectionViewModel;
        }
        set
        {
            DataContext = value;
        }
    }
}
