using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Belnetor.MainApp.Modules.MyListsActivity.Views;

/// <summary>
/// Interaction logic for MyListsDocumentView.xaml
/// </summary>
public sealed partial class MyListsDocumentView : UserControl, IView<MyListDocumentViewModel>
{
    public MyListsDocumentView()
    {
        InitializeComponent();

        // A grid column is not in the element tree, so it cannot bind through the data context.
        KeyColumn.SetBinding(Telerik.Windows.Controls.GridViewColumn.IsVisibleProperty,
            new Binding("DataContext.Model.MyListViewProperties.ShowKeyColumn") { Source = this });

        // Copy, paste and delete on the grid's selected cells go to the list's commands; a cell
        // being edited keeps them for its text.
        CommandManager.AddPreviewCanExecuteHandler(Channels, (_, e) =>
        {
            if (e.OriginalSource is not TextBox && ListCommand(e.Command) != null)
            {
                e.CanExecute = true;
                e.Handled = true;
            }
        });
        CommandManager.AddPreviewExecutedHandler(Channels, (_, e) =>
        {
            if (e.OriginalSource is not TextBox && ListCommand(e.Command) is { } command)
            {
                command.Execute(new CustomCopyEventArgs(Channels, Channels.SelectedCells.ToList()));
                e.Handled = true;
            }
        });
    }

    /// <summary>
    /// Model is DataContext; the getter returns null when DataContext is not a
    /// MyListDocumentViewModel.
    /// </summary>
    public MyListDocumentViewModel? Model
    {
        get
        {
            return DataContext as MyListDocumentViewModel;
        }
        set
        {
            DataContext = value;
        }
    }

    private ICommand? ListCommand(ICommand command)
    {
        var list = Model?.Model.MyListViewProperties;
        return command == ApplicationCommands.Copy ? list?.CustomCopyCommand
            : command == ApplicationCommands.Paste ? list?.CustomPasteCommand
            : command == ApplicationCommands.Delete ? list?.CustomDeleteCommand
            : null;
    }
}
