using System.Windows.Controls;

using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MyListsActivity.Views;

/// <summary>
/// Interaction logic for MyListsActivityView.xaml
/// </summary>
public sealed partial class MyListsActivityView : UserControl, IView<MyListsActivityViewModel>
{
    public MyListsActivityView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Model is DataContext; the getter returns null when DataContext is not a
    /// MyListsActivityViewModel.
    /// </summary>
    public MyListsActivityViewModel? Model
    {
        get
        {
            return DataContext as MyListsActivityViewModel;
        }
        set
        {
            DataContext = value;
        }
    }

    /// <summary>
    /// Hands the search result selected in the search tab to the add button.
    /// </summary>
    private void SearchResultSelectionChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
    {
        Model?.AddHelper.SelectEntitiesCommand.Execute(e.NewValue);
    }
}
