/*
 * Code-behind for the save-as dialog, exposing its view model through DataContext as Model.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;

namespace Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage;

public partial class MacroSaveAsView : Dialog, IDialogView<MacroSaveAsViewModel>
{
    public MacroSaveAsView()
    {
        InitializeComponent();
    }

    public MacroSaveAsViewModel Model
    {
        get => DataContext as MacroSaveAsViewModel;
        set => DataContext = value;
    }
}
