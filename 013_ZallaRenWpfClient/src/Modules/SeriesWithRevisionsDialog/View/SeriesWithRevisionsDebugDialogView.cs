/*
 * Builds the debug dialog's layout in code, with a DockPanel that holds the names box and the load
 * button at the top, the close button at the bottom and the vintage list filling the rest. All
 * bindings are relative to DataContext, which the Model setter assigns, so they take effect once
 * the view model is given to the view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.SeriesWithRevisionsDialog.ViewModel;

namespace ZallaRen.WpfClient.Modules.SeriesWithRevisionsDialog.View;

/// <summary>
/// The series names, a load button and the list of vintages.
/// </summary>
public sealed class SeriesWithRevisionsDebugDialogView : Dialog, IDialogView<SeriesWithRevisionsDebugDialogViewModel>
{
    public SeriesWithRevisionsDebugDialogView()
    {
        Title = "Series with revisions";

        var names = new TextBox { AcceptsReturn = true, Height = 80, Margin = new Thickness(12, 12, 12, 6), VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        // PropertyChanged writes SeriesNames on each keystroke, so Load reads the text as typed
        // without waiting for the box to lose focus.
        names.SetBinding(TextBox.TextProperty, new Binding(nameof(SeriesWithRevisionsDebugDialogViewModel.SeriesNames)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        DockPanel.SetDock(names, Dock.Top);

        var load = new Button { Content = "Load", Width = 80, Margin = new Thickness(12, 0, 12, 6), HorizontalAlignment = HorizontalAlignment.Left };
        load.SetBinding(Button.CommandProperty, nameof(SeriesWithRevisionsDebugDialogViewModel.LoadCommand));
        DockPanel.SetDock(load, Dock.Top);

        // In a window shown as a dialog, IsCancel lets Escape or a click close it; no command is
        // bound.
        var close = new Button { Content = "Close", IsCancel = true, Width = 80, Margin = new Thickness(12, 6, 12, 12), HorizontalAlignment = HorizontalAlignment.Right };
        DockPanel.SetDock(close, Dock.Bottom);

        var revisions = new ListBox { Margin = new Thickness(12, 0, 12, 0) };
        revisions.SetBinding(ItemsControl.ItemsSourceProperty, nameof(SeriesWithRevisionsDebugDialogViewModel.Revisions));

        var panel = new DockPanel();
        panel.Children.Add(names);
        panel.Children.Add(load);
        panel.Children.Add(close);
        // The list is added last, so as the DockPanel's last child it fills the remaining space,
        // since LastChildFill defaults to true.
        panel.Children.Add(revisions);
        Content = panel;
    }

    public SeriesWithRevisionsDebugDialogViewModel Model
    {
        // Unlike an as-cast, this cast throws when DataContext holds another type; a null
        // DataContext gives null.
        get => (SeriesWithRevisionsDebugDialogViewModel)DataContext;
        set => DataContext = value;
    }
}
