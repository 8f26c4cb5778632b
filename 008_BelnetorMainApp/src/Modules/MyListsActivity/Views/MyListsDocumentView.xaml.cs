using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

using System.Windows.Controls;

namespace Belnetor.MainApp.Modules.MyListsActivity.Views;

/// <summary>
/// Interaction logic for MyListsDocumentView.xaml
/// </summary>
public sealed partial class MyListsDocumentView : UserControl, IView<MyListDocumentViewModel>
{
    public MyListsDocumentView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Model is DataContext; the getter returns null when DataContext is not a
    /// MyListDocumentViewModel.
    /// </summary>
    public MyListDocumentViewModel? Model
    {
        get
        {
            return DataContext as MyListDocumentViewModel;
        }
        set
        {
            DataContext = value;
        }
    }
}
