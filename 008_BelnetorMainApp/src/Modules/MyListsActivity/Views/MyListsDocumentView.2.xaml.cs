/*
 * Code-behind for a list document control; its Model is MyListDocumentViewModel, read from and
 * written to DataContext.
 */
using System.Windows.Controls;
using BindingHelper;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MyListsActivity.Views;

/// <summary>
/// Interaction logic for MyListsDocumentView.xaml
/// </summary>
public sealed partial class MyListsDocumentView : UserControl, IView<MyListDocumentViewModel>
{
    /// <summary>
    /// Loads the markup-defined elements so bindings can attach once DataContext is set.
    /// </summary>
    public MyListsDocumentView() =>
        this.InitializeComponent();

    public MyListDocumentViewModel? Model
    {
        get => this.DataContext as MyListDocumentViewModel;
        set => this.DataContext = value;
    }
}
