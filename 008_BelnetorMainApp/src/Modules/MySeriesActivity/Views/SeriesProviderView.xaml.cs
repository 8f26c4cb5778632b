using System.Windows;
using System.Windows.Controls;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
using Belnetor.MainApp.Modules.MySeriesActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MySeriesActivity.Views;

/// <summary>
/// The in-house series of the provider, in its browse tree.
/// </summary>
public sealed partial class SeriesProviderView : UserControl, IView<SeriesProviderViewModel>
{
    public SeriesProviderView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Model is DataContext; the getter returns null when DataContext holds another type.
    /// </summary>
    public SeriesProviderViewModel? Model
    {
        get => DataContext as SeriesProviderViewModel;
        set => DataContext = value;
    }

    /// <summary>
    /// Hands the series picked in the tree to the view model, which shows it in the store's editor and
    /// moves or copies it; a node without a series clears the pick. It runs once the tree's selection
    /// has reached the browser, which chooses the store and its editor.
    /// </summary>
    private void BrowseTreeSelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        var node = (e.NewValue as NavigationTreeItemViewModel)?.Node;
        var pick = string.IsNullOrEmpty(node?.EntityName) ? null : new EntityIdentifier(node.EntityName, node.EntityType);
        Dispatcher.InvokeAsync(() =>
        {
            if (Model?.SelectEntitiesCommand.CanExecute(pick) == true)
                Model.SelectEntitiesCommand.Execute(pick);
        });
    }
}
