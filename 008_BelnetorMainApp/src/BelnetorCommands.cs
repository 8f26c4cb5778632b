/*
 * Defines the application's WPF routed commands as shared static instances, each with display
 * text, a Name, this class as owner, and for a few a default keyboard shortcut. The commands carry
 * no behavior of their own. WPF routes Execute and CanExecute up the element tree to a
 * CommandBinding that holds the same instance, so handlers and UI elements must both refer to
 * these exact fields. Fields are readonly, so each instance lives for the whole process.
 */
using System.Windows.Input;

namespace Belnetor.MainApp;

public static class BelnetorCommands
{
    /// <summary>
    /// The first argument is the text shown in menus and tooltips and the second is the Name.
    /// Commands without a gesture collection can be invoked only through UI elements or code that
    /// reference them.
    /// </summary>
    public static readonly RoutedCommand DuplicateDocument = new RoutedUICommand("Duplicate document", "DuplicateDocument", typeof(BelnetorCommands));
    public static readonly RoutedCommand Reset = new RoutedUICommand("Reset", "Reset", typeof(BelnetorCommands));
    public static readonly RoutedCommand Search = new RoutedUICommand("Search", "Search", typeof(BelnetorCommands));

    /// <summary>
    /// Ctrl+L is the default gesture. Because an InputGestureCollection is used, more shortcuts
    /// could be listed beside it.
    /// </summary>
    public static readonly RoutedCommand Layout = new RoutedUICommand("Layout...", "Layout", typeof(BelnetorCommands),
        new InputGestureCollection { new KeyGesture(Key.L, ModifierKeys.Control) });

    /// <summary>
    /// The field name and the Name differ here. Code that looks the command up by Name must use
    /// "FillRange", while bindings use the RangePaint field. Ctrl+F invokes it.
    /// </summary>
    public static readonly RoutedCommand RangePaint = new RoutedUICommand("Fill range...", "FillRange", typeof(BelnetorCommands),
        new InputGestureCollection { new KeyGesture(Key.F, ModifierKeys.Control) });

    public static readonly RoutedCommand EditUserDefinedFunctions = new RoutedUICommand("Edit user defined functions", "EditUserDefinedFunctions", typeof(BelnetorCommands));
    public static readonly RoutedCommand PublishDocument = new RoutedUICommand("Publish document", "PublishDocument", typeof(BelnetorCommands));
    public static readonly RoutedCommand ChangeDocumentKeyMeta = new RoutedUICommand("Change document key meta", "ChangeDocumentKeyMeta", typeof(BelnetorCommands));
    public static readonly RoutedCommand ChangeSelectedDocumentKeyMeta = new RoutedUICommand("Change document key meta for a selection", "ChangeSelectedDocumentKeyMeta", typeof(BelnetorCommands));
    public static readonly RoutedCommand ChangeDocumentKeyMetaAndDuplicate = new RoutedUICommand("Change document key meta and duplicate", "ChangeDocumentKeyMetaAndDuplicate", typeof(BelnetorCommands));
    public static readonly RoutedCommand PinDocumentMru = new RoutedUICommand("Pin most recently used document", "PinDocumentMru", typeof(BelnetorCommands));
    public static readonly RoutedCommand AddChannelMethod = new RoutedUICommand("Add series method", "AddChannelMethod", typeof(BelnetorCommands));
    public static readonly RoutedCommand FillDownMethod = new RoutedUICommand("Fill down series method", "FillDownMethod", typeof(BelnetorCommands));
    public static readonly RoutedCommand DiscontinuedEntityInformation = new RoutedUICommand("Discontinued entity information", "DiscontinuedEntityInformation", typeof(BelnetorCommands));
    public static readonly RoutedCommand AlternativeSeriesEntityInformation = new RoutedUICommand("Alternative entity information", "AlternativeSeriesEntityInformation", typeof(BelnetorCommands));
    /// <summary>
    /// nameof keeps the Name equal to the field name, so renaming the field updates both.
    /// </summary>
    public static readonly RoutedCommand NewPresentation = new RoutedUICommand("New presentation document", nameof(NewPresentation), typeof(BelnetorCommands));

    /// <summary>
    /// Ctrl+Shift+N is attached to this command, while NewPresentation above has no shortcut.
    /// </summary>
    public static readonly RoutedCommand OpenAsAnalytics =
        new RoutedUICommand("Open as analytics document", nameof(OpenAsAnalytics), typeof(BelnetorCommands),
            new InputGestureCollection { new KeyGesture(Key.N, ModifierKeys.Control | ModifierKeys.Shift) });

    // ReSharper disable once IdentifierTypo (F1 is a key and it's always capital)
    public static readonly RoutedCommand SpecialHelp = new RoutedUICommand("Special version of F1 + Shift that opens up a dialog with the target url",
        nameof(SpecialHelp), typeof(BelnetorCommands),
        new InputGestureCollection {new KeyGesture(Key.F1, ModifierKeys.Shift)});
    
    /// <summary>
    /// These three Names carry a SearchFilterSet suffix that the short display texts leave out,
    /// which keeps them distinct from any other clear, load or save command.
    /// </summary>
    public static readonly RoutedCommand ClearSearchFilterSet = new RoutedUICommand("Clear", "ClearSearchFilterSet", typeof(BelnetorCommands));
    public static readonly RoutedCommand LoadSearchFilterSet = new RoutedUICommand("Load...", "LoadSearchFilterSet", typeof(BelnetorCommands));
    public static readonly RoutedCommand SaveSearchFilterSetAs = new RoutedUICommand("Save...", "SaveSearchFilterSetAs", typeof(BelnetorCommands));
    public static readonly RoutedCommand CreateMacroDocument = new RoutedUICommand("Create macro document", "CreateMacroDocument", typeof(BelnetorCommands));
    /// <summary>
    /// The Name "CreateCalculatedSeriesFromMacro" drops the field's trailing "Document", so lookups
    /// by Name and by field differ.
    /// </summary>
    public static readonly RoutedCommand CreateCalculatedSeriesFromMacroDocument = new RoutedUICommand("Create calculated series from macro", "CreateCalculatedSeriesFromMacro", typeof(BelnetorCommands));
    public static readonly RoutedCommand ShowSeriesListSeriesInfo = new RoutedUICommand("Show series list series information", "ShowSeriesListSeriesInfo", typeof(BelnetorCommands));
    public static readonly RoutedCommand CheckDataTerms = new RoutedUICommand("Check data terms...", "CheckDataTerms", typeof(BelnetorCommands));
    public static readonly RoutedCommand SelectAccountProfile = new RoutedUICommand("Select account profile", "SelectAccountProfile", typeof(BelnetorCommands));
    public static readonly RoutedCommand SelectUserProfile = new RoutedUICommand("Select user profile", "SelectUserProfile", typeof(BelnetorCommands));
}
