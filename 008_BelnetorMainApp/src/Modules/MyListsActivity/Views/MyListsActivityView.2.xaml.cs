/*
 * User control code-behind that loads its XAML and exposes the view model held in DataContext as
 * Model.
 */
using System.Windows;
using System.Windows.Controls;
using BindingHelper;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;
using Unity;

namespace Belnetor.MainApp.Modules.MyListsActivity.Views;

/// <summary>
///     Interaction logic for MyListsActivityView.xaml
/// </summary>
public sealed partial class MyListsActivityView : UserControl, IView<MyListsActivityViewModel>
{
    public MyListsActivityView() =>
        this.InitializeComponent();

    public MyListsActivityViewModel? Model
    {
        // Another DataContext type reads back as null, so callers must check.
        get => this.DataContext as MyListsActivityViewModel;
        set => this.DataContext = value;
    }
}
