/*
 * Sealed dialog code-behind whose typed Model property reads and writes DataContext, the source
 * for the XAML's bindings.
 */
using System.Windows.Controls;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MyListsActivity.Views;

/// <summary>
///     Interaction logic for ConvertListDialogView.xaml
/// </summary>
public sealed partial class ConvertListDialogView : Dialog, IDialogView<ConvertListDialogViewModel>
{
    /// <summary>
    /// InitializeComponent builds the elements declared in the markup; without it the dialog shows
    /// nothing.
    /// </summary>
    public ConvertListDialogView() =>
        this.InitializeComponent();

    public ConvertListDialogViewModel? Model
    {
        get => this.DataContext as ConvertListDialogViewModel;
        set => this.DataContext = value;
    }
}
