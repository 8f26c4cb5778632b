/*
 * Code-behind for a dialog that loads its markup and exposes its data context as the typed view
 * model.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MyListsActivity.Views;

/// <summary>
/// Interaction logic for ConvertListDialogView.xaml
/// </summary>
public sealed partial class ConvertListDialogView : Dialog, IDialogView<ConvertListDialogViewModel>
{

    public ConvertListDialogView()
    {
        InitializeComponent();
    }

    public ConvertListDialogViewModel? Model
    {
        get
        {
            // Null when the data context is unset or another type.
            return DataContext as ConvertListDialogViewModel;
        }
        set
        {
            DataContext = value;
        }
    }
}
