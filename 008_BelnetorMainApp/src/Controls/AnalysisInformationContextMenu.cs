/*
 * A context menu that closes itself when the AnalyticsDocumentViewModel.SelectAnalyses routed
 * command runs within it. The static constructor registers one class-wide binding, so every
 * instance gets this behaviour.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

namespace Belnetor.MainApp.Controls
{
    public sealed class AnalysisInformationContextMenu : ContextMenu
    {
        static AnalysisInformationContextMenu()
        {
            CommandManager.RegisterClassCommandBinding(typeof(AnalysisInformationContextMenu), new CommandBinding(AnalyticsDocumentViewModel.SelectAnalyses, ExecuteCloseContextMenu));
        }

        private static void ExecuteCloseContextMenu(object sender, ExecutedRoutedEventArgs e)
        {
            // The handler is shared by the class, so the menu instance comes from the sender and
            // is cast back before closing it.
            var contextMenu = sender as AnalysisInformationContextMenu;

            if (null == contextMenu)
                return;

            contextMenu.IsOpen = false;
        }
    }
}
