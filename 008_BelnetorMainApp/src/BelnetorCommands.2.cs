/*
 * Defines the shared WPF routed commands that menus, buttons and key gestures in the main app
 * raise. Each command is a single static instance, so a CommandBinding handles it only when it
 * refers to this exact object. The binding's Executed and CanExecute handlers do the actual work.
 * The class itself has no behaviour or state beyond these fields.
 */
using System.Windows.Input;

namespace Belnetor.MainApp
{
    /// <summary>
    /// Static, so the commands are created once when the class is first used and are shared by
    /// every window.
    /// </summary>
    public static class BelnetorCommands
    {
        #region Document menu commands

        /// <summary>
        /// Each field is typed as RoutedCommand but holds a RoutedUICommand, so its menu label (the
        /// first argument) can only be read after casting to RoutedUICommand.
        /// </summary>
        public static readonly RoutedCommand DuplicateDocument = new RoutedUICommand("Duplicate document", nameof(DuplicateDocument), typeof(BelnetorCommands));
        public static readonly RoutedCommand Reset = new RoutedUICommand("Reset", nameof(Reset), typeof(BelnetorCommands));
        public static readonly RoutedCommand Search = new RoutedUICommand("Search", nameof(Search), typeof(BelnetorCommands));
        /// <summary>
        /// The name argument is a literal here rather than nameof, though it still matches the
        /// field name; Ctrl+L is attached as the command's own gesture.
        /// </summary>
        public static readonly RoutedCommand Layout = new RoutedUICommand("Layout...", "Layout", typeof(BelnetorCommands), new InputGestureCollection { new KeyGesture(Key.L, ModifierKeys.Control) });
        public static readonly RoutedCommand RangePaint = new RoutedUICommand("Fill range...", "FillRange", typeof(BelnetorCommands), new InputGestureCollection { new KeyGesture(Key.F, ModifierKeys.Control) });
        public static readonly RoutedCommand EditUserDefinedFunctions = new RoutedUICommand("Edit user defined functions", nameof(EditUserDefinedFunctions), typeof(BelnetorCommands));
        public static readonly RoutedCommand PublishDocument = new RoutedUICommand("Publish document", nameof(PublishDocument), typeof(BelnetorCommands));
        public static readonly RoutedCommand ChangeDocumentKeyMeta = new RoutedUICommand("Change document key meta", nameof(ChangeDocumentKeyMeta), typeof(BelnetorCommands));
        public static readonly RoutedCommand ChangeSelectedDocumentKeyMeta = new RoutedUICommand("Change document key meta for a selection", nameof(ChangeSelectedDocumentKeyMeta), typeof(BelnetorCommands));
        public static readonly RoutedCommand ChangeDocumentKeyMetaAndDuplicate = new RoutedUICommand("Change document key meta and duplicate", nameof(ChangeDocumentKeyMetaAndDuplicate), typeof(BelnetorCommands));
        public static readonly RoutedCommand PinDocumentMru = new RoutedUICommand("Pin most recently used document", nameof(PinDocumentMru), typeof(BelnetorCommands));
        public static readonly RoutedCommand AddChannelMethod = new RoutedUICommand("Add series method", nameof(AddChannelMethod), typeof(BelnetorCommands));
        public static readonly RoutedCommand FillDownMethod = new RoutedUICommand("Fill down series method", nameof(FillDownMethod), typeof(BelnetorCommands));
        public static readonly RoutedCommand DiscontinuedEntityInformation = new RoutedUICommand("Discontinued entity information", nameof(DiscontinuedEntityInformation), typeof(BelnetorCommands));
        public static readonly RoutedCommand NewPresentation = new RoutedUICommand("New presentation document", nameof(NewPresentation), typeof(BelnetorCommands));
        /// <summary>
        /// Shift+F1 is attached here; the label text describes the dialog the handler is expected
        /// to open.
        /// </summary>
        public static readonly RoutedCommand SpecialHelp = new RoutedUICommand("Special version of F1 + Shift that opens up a dialog with the target url", nameof(SpecialHelp), typeof(BelnetorCommands), new InputGestureCollection{ new KeyGesture(Key.F1, ModifierKeys.Shift) });

        /// <summary>
        /// These three commands for search filter sets have short labels such as "Clear" and
        /// "Load...", so they read correctly when shown inside a filter-set menu.
        /// </summary>
        public static readonly RoutedCommand ClearSearchFilterSet = new RoutedUICommand("Clear", nameof(ClearSearchFilterSet), typeof(BelnetorCommands));
        public static readonly RoutedCommand LoadSearchFilterSet  = new RoutedUICommand("Load...", nameof(LoadSearchFilterSet) , typeof(BelnetorCommands));
        public static readonly RoutedCommand SaveSearchFilterSetAs  = new RoutedUICommand("Save...", nameof(SaveSearchFilterSetAs) , typeof(BelnetorCommands));

        public static readonly RoutedCommand CreateMacroDocument = new RoutedUICommand("Create macro document", nameof(CreateMacroDocument), typeof(BelnetorCommands));
        /// <summary>
        /// Its Name is "CreateCalculatedSeriesFromMacro", which is shorter than the field name, so
        /// name-based lookups must use that string.
        /// </summary>
        public static readonly RoutedCommand CreateCalculatedSeriesFromMacroDocument = new RoutedUICommand("Create calculated series from macro", "CreateCalculatedSeriesFromMacro", typeof(BelnetorCommands));
        public static readonly RoutedCommand ShowSeriesListSeriesInfo = new RoutedUICommand("Show series list series information", nameof(ShowSeriesListSeriesInfo), typeof(BelnetorCommands));
        public static readonly RoutedCommand CheckDataTerms = new RoutedUICommand("Check data terms...", nameof(CheckDataTerms), typeof(BelnetorCommands));

        /// <summary>
        /// This command has no input gesture, so it can be raised only from an element whose
        /// Command property is set to it.
        /// </summary>
        public static readonly RoutedCommand SelectAccountProfile = new RoutedUICommand("Select account profile", nameof(SelectAccountProfile), typeof(BelnetorCommands));
        #endregion
    }
}
