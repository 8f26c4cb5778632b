/*
 * Shows windows modally over the innermost dialog this host opened, or else over the active or
 * main window. A stack of open dialogs is shared by Handle, ActivateIfAny and the choice of owner.
 * Each ShowDialog overload loads its state by name from a settings repository, blocking until it
 * arrives, and passes it to Show. Show places the window from a stored position, pushes it and
 * shows it. When the window closes, Show pops it, copies the window's bounds back into the
 * position and runs a blocking save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using ZallaRen.Communication;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient
{
    /// <summary>
    /// Shows dialogs owned by the active window; a state that is an IWindowPositionConfiguration
    /// places the window when it opens and records where it was when it closes. As the program's
    /// <see cref="ICurrentWindow"/> it names the window that its dialogs are shown over.
    /// </summary>
    public sealed class ModalDialogHost : IModalDialogHost, ICurrentWindow
    {
        private readonly ISettingsRepository m_settingsRepository;
        /// <summary>
        /// The top of the stack is the innermost open dialog. Dialogs opened from inside a dialog
        /// stack on top of it. Show pops in a finally, so the stack stays balanced even when
        /// ShowDialog throws.
        /// </summary>
        private readonly Stack<Window> m_openDialogs = new Stack<Window>();

        public ModalDialogHost(ISettingsRepository settingsRepository)
        {
            m_settingsRepository = settingsRepository;
        }

        /// <summary>
        /// The innermost dialog open through this host, else the window a dialog would be shown
        /// over; zero when there is none.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                var window = m_openDialogs.Count != 0 ? m_openDialogs.Peek() : ActiveWindow();
                return window != null ? new WindowInteropHelper(window).Handle : IntPtr.Zero;
            }
        }

        public bool? ShowDialog<TView, TState>(IWindowViewModel<TView, TState> viewModel) where TView : IWindowView
        {
            // A view that is not a Window fails here with an InvalidCastException.
            var window = (Window)(object)viewModel.View;
            // The loaded state replaces State before the window opens, and that same object is
            // saved after it closes, so whatever the view changes in it is stored.
            viewModel.State = Load<TState>(m_settingsRepository, viewModel.ConfigurationName);
            return Show(window, viewModel.State, () => m_settingsRepository.Save(viewModel.State, viewModel.ConfigurationName, SaveOptions.None).Wait());
        }

        public bool? ShowDialog(Window window, string configurationName = null)
        {
            return ShowDialog(window, m_settingsRepository, configurationName);
        }

        public bool? ShowDialog(Window window, ISettingsRepository settingsRepository, string configurationName)
        {
            // Without a name, nothing is loaded, the window keeps its own placement and nothing is
            // saved.
            if (configurationName == null)
            {
                return Show(window, null, null);
            }

            var position = Load<IWindowPositionConfiguration>(settingsRepository, configurationName);
            return Show(window, position, () => settingsRepository.Save(position, configurationName, SaveOptions.None).Wait());
        }

        public void ActivateIfAny()
        {
            if (m_openDialogs.Count != 0)
            {
                m_openDialogs.Peek().Activate();
            }
        }

        private static Window ActiveWindow()
        {
            return Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current?.MainWindow;
        }

        private static T Load<T>(ISettingsRepository settingsRepository, string name)
        {
            // Result blocks the calling thread until the load finishes; a failed load surfaces as
            // an AggregateException.
            return settingsRepository.Load<T>(name, LoadOptions.None, CachePreference.DownloadIfExpired).Result;
        }

        private bool? Show(Window window, object state, System.Action save)
        {
            // A state of any other type places nothing, though the callback still saves it.
            var position = state as IWindowPositionConfiguration;
            // A stored width of zero means the window has never been shown.
            if (position != null && position.Width > 0 && position.Height > 0)
            {
                // Manual is needed for Left and Top to apply instead of the window's startup
                // location.
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Left = position.Left;
                window.Top = position.Top;
                window.Width = position.Width;
                window.Height = position.Height;
            }

            var owner = m_openDialogs.Count != 0 ? m_openDialogs.Peek() : ActiveWindow();
            // The owner check skips the window itself and any hidden window as its owner.
            if (owner != null && owner != window && owner.IsVisible)
            {
                window.Owner = owner;
            }

            m_openDialogs.Push(window);
            try
            {
                return window.ShowDialog();
            }
            finally
            {
                // The pop comes first so Handle and ActivateIfAny stop naming the closed window.
                m_openDialogs.Pop();
                if (position != null)
                {
                    // RestoreBounds holds the normal-state bounds, so a dialog closed while
                    // maximized stores its unmaximized size.
                    var bounds = window.RestoreBounds;
                    position.Left = bounds.Left;
                    position.Top = bounds.Top;
                    position.Width = bounds.Width;
                    position.Height = bounds.Height;
                }

                save?.Invoke();
            }
        }
    }
}
