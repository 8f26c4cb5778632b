/*
 * Dialog code-behind that loads its XAML and keeps its view model in DataContext for bindings.
 */
using System.Windows.Controls;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MyListsActivity.Views;

/// <summary>
///     Interaction logic for ConfirmRenameDialogView.xaml
/// </summary>
public partial class ConfirmRenameDialogView : Dialog, IDialogView<ConfirmRenameDialogViewModel>
{
    public ConfirmRenameDialogView() =>
        this.InitializeComponent();

    public ConfirmRenameDialogViewModel? Model
    {
        // Null when DataContext is empty or of another type; the as cast never throws.
        get => this.DataContext as ConfirmRenameDialogViewModel;
        set => this.DataContext = value;
    }
}
