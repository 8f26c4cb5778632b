/*
 * Code-behind for a dialog that loads its markup and exposes its data context as its view model.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;


namespace Belnetor.MainApp.Modules.MyListsActivity.Views;

/// <summary>
/// Interaction logic for SaveAsDialogView.xaml
/// </summary>
public partial class SaveAsDialogView : Dialog, IDialogView<SaveAsDialogViewModel>
{
    public SaveAsDialogView()
    {
        InitializeComponent();
    }

    public SaveAsDialogViewModel? Model
    {
        get
        {
            // Null when the data context is unset or another type.
            return DataContext as SaveAsDialogViewModel;
        }
        set
        {
            DataContext = value;
        }
    }
}
