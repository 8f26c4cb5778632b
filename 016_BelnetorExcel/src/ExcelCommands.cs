/*
 * Declares the routed UI commands that the add-in's views bind to. Each command carries display
 * text, a name and this class as its owner. Some commands also carry keyboard gestures. A command
 * does nothing by itself: an element in the route needs a CommandBinding for it to execute or to
 * be enabled.
 */
using System.Windows.Input;

namespace Belnetor.Excel
{
    public static class ExcelCommands
    {
        /// <summary>
        /// These gestures, Ctrl+C, Ctrl+V and Alt+E, trigger the command only where a binding for
        /// it is in scope.
        /// </summary>
        public static readonly RoutedCommand CopyFromBasket = new RoutedUICommand("Copy from basket", "CopyFromBasket", typeof(ExcelCommands), new InputGestureCollection() { new KeyGesture(Key.C, ModifierKeys.Control) });
        public static readonly RoutedCommand PasteToBasket = new RoutedUICommand("Paste to basket", "PasteToBasket", typeof(ExcelCommands), new InputGestureCollection() { new KeyGesture(Key.V, ModifierKeys.Control) });
        public static readonly RoutedCommand EditSeriesAnalysis = new RoutedUICommand("Edit series analysis", "EditSeriesAnalysis", typeof(ExcelCommands), new InputGestureCollection() { new KeyGesture(Key.E, ModifierKeys.Alt) });
        /// <summary>
        /// The commands from here on have no gesture, so they can be invoked only from controls or
        /// code that reference them.
        /// </summary>
        public static readonly RoutedCommand CheckSelected = new RoutedUICommand("Check selected", "CheckSelected", typeof(ExcelCommands));
        public static readonly RoutedCommand UnCheckSelected = new RoutedUICommand("Un-check selected", "UnCheckSelected", typeof(ExcelCommands));
        public static readonly RoutedCommand SeriesInformation = new RoutedUICommand("Series information", "SeriesInformation", typeof(ExcelCommands));
        public static readonly RoutedCommand PasteToBasketAbove = new RoutedUICommand("Paste to basket above", "PasteToBasketAbove", typeof(ExcelCommands));
        public static readonly RoutedCommand PasteToBasketBelow = new RoutedUICommand("Paste to basket below", "PasteToBasketBelow", typeof(ExcelCommands));
        public static readonly RoutedCommand ChangeSeriesRevision = new RoutedUICommand("Change revision", "ChangeSeriesRevision", typeof(ExcelCommands));
    }
}
