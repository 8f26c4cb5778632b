using System.Windows;
using System.Windows.Controls;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.PublishWebActivity.ViewModels;

namespace Belnetor.MainApp.Modules.PublishWebActivity.Views;

/// <summary>
/// Interaction logic for PublishWebView.xaml
/// </summary>
public sealed partial class PublishWebView : UserControl, IView<PublishWebViewModel>
{
    public PublishWebView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Setting Model replaces the DataContext that the XAML bindings use; getting it yields null
    /// when the DataContext is not a PublishWebViewModel.
    /// </summary>
    public PublishWebViewModel Model { get => this.DataContext as PublishWebViewModel; set => this.DataContext = value; }

    /// <summary>
    /// The publications' tree hands its selected item to the view model, which shows its details.
    /// </summary>
    private void HandleSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        Model?.PublishedDocuments.SetSelection(e.NewValue is PublishedDocumentTreeListViewItem item ? new[] { item } : Array.Empty<PublishedDocumentTreeListViewItem>());
    }
}
