/*
 * Sealed dialog code-behind; setting Model replaces DataContext, so bindings that inherit
 * DataContext pick up the new view model.
 */
using System.Windows.Controls;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MyListsActivity.Views;

/// <summary>
///     Interaction logic for CreateNewListDialogView.xaml
/// </summary>
public sealed partial class CreateNewListDialogView : Dialog, IDialogView<CreateNewListDialogViewModel>
{
    public CreateNewListDialogView() =>
        this.InitializeComponent();

    public CreateNewListDialogViewModel? Model
    {
        get => this.DataContext as CreateNewListDialogViewModel;
        // Assigning null clears DataContext, leaving inherited bindings without a source.
        set => this.DataContext = value;
    }
}
