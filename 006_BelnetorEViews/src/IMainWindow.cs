using System.Windows;

namespace Belnetor.EViews
{
    /// <summary>
    /// Gives access to the main window without depending on its concrete type.
    /// </summary>
    public interface IMainWindow
    {
        /// <summary>
        /// The form which acts as the main entry point for the entire
        /// EViews UI.
        /// </summary>
        Window MainWindow { get; }
    }
}
