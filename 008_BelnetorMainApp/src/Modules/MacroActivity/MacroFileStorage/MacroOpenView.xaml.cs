using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;

namespace Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage;

public partial class MacroOpenView : Dialog, IDialogView<MacroOpenViewModel>
{
    public MacroOpenView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The model is the DataContext. Reading returns null if anything else is bound.
    /// </summary>
    public MacroOpenViewModel Model
    {
        get => DataContext as MacroOpenViewModel;
        set => DataContext = value;
    }
}
