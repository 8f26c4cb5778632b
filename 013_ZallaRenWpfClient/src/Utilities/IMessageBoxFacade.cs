/*
 * Message box abstraction in three forms: a standard WPF box returning MessageBoxResult, a dialog
 * with named custom buttons, and a task dialog with command links. The last two return a string
 * rather than a MessageBoxResult.
 */
using ZallaRen.WpfClient.Controls;
using System.Collections.Generic;
using System.Windows;

namespace ZallaRen.WpfClient.Utilities
{
    public interface IMessageBoxFacade
    {
        MessageBoxResult ShowDialog( string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon );
        string ShowDialog( string text, string caption, IEnumerable<(string name, string content)> buttons, string defaultButtonName, string cancelButtonName, TaskDialogIcon icon );
        string ShowTaskDialog( string text, string caption, IEnumerable<(string name, string content, string description)> commandLinks, TaskDialogButton button, TaskDialogIcon icon );
    }
}
