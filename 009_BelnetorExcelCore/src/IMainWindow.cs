/*
 * Gives access to the WPF Window used as the main window.
 */
using System.Windows;

namespace Belnetor.Excel.Core
{
    public interface IMainWindow
    {
        Window MainWindow { get; }
    }
}
