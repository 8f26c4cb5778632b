using System.Linq;
using System.Windows;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient
{
    /// <summary>
    /// Shows dialogs modally over the current window and keeps their position between runs.
    /// </summary>
    public interface IModalDialogHost
    {
        /// <summary>
        /// Loads the view model's State under its ConfigurationName, shows its view at the stored
        /// position and saves the state again when the view closes.
        /// </summary>
        bool? ShowDialog<TView, TState>(IWindowViewModel<TView, TState> viewModel) where TView : IWindowView;

        /// <summary>
        /// A null configuration name shows the window where it places itself and stores nothing.
        /// </summary>
        bool? ShowDialog(Window window, string configurationName = null);

        bool? ShowDialog(Window window, ISettingsRepository settingsRepository, string configurationName);

        /// <summary>
        /// Brings the open modal dialog, if any, to the front.
        /// </summary>
        void ActivateIfAny();
    }

    /// <summary>
    /// The file dialogs (open, save) that the dialog facades show through the host.
    /// </summary>
    public static class ModalDialogHostExtensions
    {
        /// <summary>
        /// Shows the dialog modally over the active window of the program (or its main window).
        /// </summary>
        public static bool? ShowDialog(this IModalDialogHost host, Microsoft.Win32.CommonDialog dialog)
        {
            var owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current?.MainWindow;
            return owner != null && owner.IsVisible ? dialog.ShowDialog(owner) : dialog.ShowDialog();
        }
    }
}
