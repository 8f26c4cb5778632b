/*
 * Code-behind for a dialog that only loads its markup and exposes its data context as the typed
 * view model.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;


namespace Belnetor.MainApp.Modules.MyListsActivity.Views;

/// <summary>
/// Interaction logic for ConfirmRenameDialogView.xaml
/// </summary>
public partial class ConfirmRenameDialogView : Dialog, IDialogView<ConfirmRenameDialogViewModel>
{
    public ConfirmRenameDialogView()
    {
        InitializeComponent();
    }

    public ConfirmRenameDialogViewModel? Model
    {
        get
        {
            // Null when the data context is unset or another type.
            return DataContext as ConfirmRenameDialogViewModel;
        }
        set
        {
            DataContext = value;
        }
    }
}
