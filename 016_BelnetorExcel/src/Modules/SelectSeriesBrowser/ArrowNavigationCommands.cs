/*
 * Defines two static routed commands whose default gestures are Alt+Up and Alt+Down; they do
 * nothing until an element on the route binds a handler to them.
 */
using System.Windows.Input;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    public static class ArrowNavigationCommands
    {
        public static readonly RoutedCommand UpArrowCommand = new RoutedCommand(nameof(UpArrowCommand), typeof(ArrowNavigationCommands), new InputGestureCollection { new KeyGesture(Key.Up, ModifierKeys.Alt) });
        public static readonly RoutedCommand DownArrowCommand = new RoutedCommand(nameof(DownArrowCommand), typeof(ArrowNavigationCommands), new InputGestureCollection { new KeyGesture(Key.Down, ModifierKeys.Alt) });
    }
}
