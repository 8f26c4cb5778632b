/*
 * User control code-behind that gives typed access to the DocumentCollectionViewModel held in
 * DataContext for its XAML bindings.
 */
using System.Windows.Controls;
using BindingHelper;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;

namespace Belnetor.MainApp.Modules.MyListsActivity.Views;

/// <summary>
///     Interaction logic for DocumentCollectionView.xaml
/// </summary>
public sealed partial class DocumentCollectionView : UserControl, IView<DocumentCollectionViewModel>
{
    public DocumentCollectionView() =>
        this.InitializeComponent();

    public DocumentCollectionViewModel? Model
    {
        // Returns null rather than throwing when DataContext holds some other object or nothing.
        get => this.DataContext as DocumentCollectionViewModel;
        set => this.DataContext = value;
    }
}
