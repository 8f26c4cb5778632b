/*
 * Gives a Telerik grid command properties: setting any of the three command properties hooks the
 * grid's events once, and each handler looks up the current command when its event fires. Sorting
 * and current-cell changes go straight to their commands. Ctrl+V is caught through
 * CommandManager's preview handlers before the grid's own paste, and the pasting command's Cancel
 * decides whether the grid still pastes. SelectionSource works apart from these: it links a button
 * to a grid's selection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Prism.Commands;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using ZallaRen.WpfClient.Controls;

namespace Belnetor.MainApp.Controls
{
    /// <summary>
    /// Hands a grid's events to its view model's commands, with the event's arguments as the
    /// parameter (GridViewBindings does so for copy, paste and delete of the selected cells):
    /// SortingCommand (GridViewSortingEventArgs), CurrentCellChangedCommand
    /// (GridViewCurrentCellInfoChangedEventArgs) and PastingCommand (Ctrl+V, a CancelRoutedEventArgs
    /// whose Cancel keeps the paste from the grid). A text box being edited in a cell keeps its own paste.
    /// SelectionSource, set on a button whose command takes the grid's selected items, asks that
    /// command again whether it can run each time the grid's selection changes.
    /// </summary>
    public static class GridEventCommands
    {
        /// <summary>
        /// All three command properties share OnCommandChanged, so setting any one of them hooks
        /// all three events.
        /// </summary>
        public static readonly DependencyProperty SortingCommandProperty = RegisterCommand("SortingCommand");
        public static readonly DependencyProperty CurrentCellChangedCommandProperty = RegisterCommand("CurrentCellChangedCommand");
        public static readonly DependencyProperty PastingCommandProperty = RegisterCommand("PastingCommand");

        public static readonly DependencyProperty SelectionSourceProperty = DependencyProperty.RegisterAttached(
            "SelectionSource", typeof(GridViewDataControl), typeof(GridEventCommands), new PropertyMetadata(null, OnSelectionSourceChanged));

        /// <summary>
        /// Set on a grid once its handlers are added, so setting a second command property, or the
        /// same one again, does not subscribe them twice.
        /// </summary>
        private static readonly DependencyProperty IsAttachedProperty = DependencyProperty.RegisterAttached(
            "IsAttached", typeof(bool), typeof(GridEventCommands), new PropertyMetadata(false));

        public static ICommand GetSortingCommand(DependencyObject element) => (ICommand)element.GetValue(SortingCommandProperty);
        public static void SetSortingCommand(DependencyObject element, ICommand value) => element.SetValue(SortingCommandProperty, value);
        public static ICommand GetCurrentCellChangedCommand(DependencyObject element) => (ICommand)element.GetValue(CurrentCellChangedCommandProperty);
        public static void SetCurrentCellChangedCommand(DependencyObject element, ICommand value) => element.SetValue(CurrentCellChangedCommandProperty, value);
        public static ICommand GetPastingCommand(DependencyObject element) => (ICommand)element.GetValue(PastingCommandProperty);
        public static void SetPastingCommand(DependencyObject element, ICommand value) => element.SetValue(PastingCommandProperty, value);
        public static GridViewDataControl GetSelectionSource(DependencyObject element) => (GridViewDataControl)element.GetValue(SelectionSourceProperty);
        public static void SetSelectionSource(DependencyObject element, GridViewDataControl value) => element.SetValue(SelectionSourceProperty, value);

        private static DependencyProperty RegisterCommand(string name) => DependencyProperty.RegisterAttached(
            name, typeof(ICommand), typeof(GridEventCommands), new PropertyMetadata(null, OnCommandChanged));

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Setting a command on anything but a grid does nothing. Once a grid is hooked, later
            // values are not re-subscribed; the handlers read the current value, so a replaced
            // command takes effect and a null one is skipped by Execute.
            if (d is not GridViewDataControl grid || (bool)grid.GetValue(IsAttachedProperty))
                return;
            grid.SetValue(IsAttachedProperty, true);

            // Each event's arguments become the command's parameter.
            grid.Sorting += (_, args) => Execute(GetSortingCommand(grid), args);
            grid.CurrentCellInfoChanged += (_, args) => Execute(GetCurrentCellChangedCommand(grid), args);
            // Marking Paste as executable and handled stops the query here, so Paste is enabled on
            // the grid whenever a pasting command is set. A TextBox source means a cell is being
            // edited, and the query goes on as usual.
            CommandManager.AddPreviewCanExecuteHandler(grid, (_, args) =>
            {
                if (args.OriginalSource is not TextBox && args.Command == ApplicationCommands.Paste && GetPastingCommand(grid) != null)
                {
                    args.CanExecute = true;
                    args.Handled = true;
                }
            });
            CommandManager.AddPreviewExecutedHandler(grid, (_, args) =>
            {
                if (args.OriginalSource is not TextBox && args.Command == ApplicationCommands.Paste && GetPastingCommand(grid) is { } pasting)
                {
                    // Fresh arguments whose Cancel starts false. The command sets Cancel to keep
                    // the grid from pasting. When Cancel stays false, or the command cannot run,
                    // the event is left unhandled and the grid pastes as well.
                    var pastingArgs = new CancelRoutedEventArgs();
                    Execute(pasting, pastingArgs);
                    args.Handled = pastingArgs.Cancel;
                }
            });
        }

        private static void OnSelectionSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a button whose command is a Prism DelegateCommandBase is refreshed; for other
            // commands the subscription does nothing.
            if (d is ButtonBase button && e.NewValue is GridViewDataControl grid)
                grid.SelectionChanged += (_, _) => (button.Command as DelegateCommandBase)?.RaiseCanExecuteChanged();
        }

        private static void Execute(ICommand command, object parameter)
        {
            // A null command, or one that refuses the parameter, is skipped without error.
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }
    }
}
