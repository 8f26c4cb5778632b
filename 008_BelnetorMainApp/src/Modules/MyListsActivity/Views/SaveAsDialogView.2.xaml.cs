/*
 * Unsealed dialog code-behind pairing the save-as view model with its XAML through DataContext.
 */
using System.Windows.Controls;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MyListsActivity.Views;

/// <summary>
///     Interaction logic for SaveAsDialogView.xaml
/// </summary>
public partial class SaveAsDialogView : Dialog, IDialogView<SaveAsDialogViewModel>
{
    public SaveAsDialogView() =>
        this.InitializeComponent();

    public SaveAsDialogViewModel? Model
    {
        // Reading Model gives null until a SaveAsDialogViewModel is assigned, either here or
        // directly to DataContext.
        get => this.DataContext as SaveAsDialogViewModel;
        set => this.DataContext = value;
    }
}
