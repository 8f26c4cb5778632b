/*
 * Code-behind for a dialog that keeps its view model in the data context, so XAML bindings and
 * code reading Model use the same object.
 */
using System.Windows.Controls;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.PublishWebActivity.ViewModels;

namespace Belnetor.MainApp.Modules.PublishWebActivity.Views;

/// <summary>
/// Interaction logic for PublishDocumentView.xaml
/// </summary>
public sealed partial class PublishDocumentView : Dialog, IDialogView<PublishDocumentViewModel>
{
    public PublishDocumentView()
    {
        InitializeComponent();
    }

    public PublishDocumentViewModel Model
    {
        // Yields null when the data context is unset or holds another type.
        get => DataContext as PublishDocumentViewModel;
        set => DataContext = value;
    }
}
