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
}
