using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;

namespace Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage;

public partial class MacroOpenView : Dialog, IDialogView<MacroOpenViewModel>
{
    public MacroOpenView()
    {
        InitializeComponent();

        // The list's selection goes to the model (which opens every selected file). The context
        // menu shows the selected file's history.
        MacroFileList.SelectionChanged += (_, _) => Model.SelectionChangedCommand.Execute(MacroFileList.SelectedItems);
        MacroFileList.ContextMenuOpening += (_, _) => Model.ContextMenuOpeningCommand.Execute(null);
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
