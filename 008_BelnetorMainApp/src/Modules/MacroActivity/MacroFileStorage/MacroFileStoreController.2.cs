/*
 * Opens the macro save-as and open dialogs modally and turns the user's choice into an Mri. Each
 * call resolves a new view model, shows it through the dialog host, and reads the chosen path only
 * when the dialog returned true. Any other result gives null.
 */
using System.Diagnostics.CodeAnalysis;
using ZallaRen;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Common;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage;

namespace Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage
{
    /// <summary>
    /// The macro file store controller.
    /// </summary>
    public sealed class MacroFileStoreController : IMacroFileStoreController
    {
        #region Fields

        private readonly IResolver m_resolver;
        private readonly IModalDialogHost m_dialogHost;

        #endregion

        #region Constructors and Destructors

        public MacroFileStoreController(IResolver resolver, IModalDialogHost dialogHost)
        {
            m_resolver = resolver;
            m_dialogHost = dialogHost;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Show dialog for file save.
        /// </summary>
        /// <returns>Path.</returns>
        [SuppressMessage("design", "CA1062", Justification = "Checked in Calling method.")]
        public Mri ShowSaveAsDialog(string suggestedFileName = null)
        {
            // A fresh view model is resolved per call, so the selection from an earlier dialog
            // does not carry over.
            var viewModel = m_resolver.Resolve<MacroSaveAsViewModel>();
            // A null suggestion leaves the name box empty. The value is also overwritten whenever
            // the user selects an existing file.
            viewModel.NewFileName = suggestedFileName;

            var result = m_dialogHost.ShowDialog(viewModel);
            // A false or null result, such as a cancelled or closed dialog, yields null.
            if (result != true)
            {
                return null;
            }

            // This can still be null if no directory was selected when Save ran.
            return viewModel.NewPath;
        }

        /// <summary>
        /// Show the open dialog.
        /// </summary>
        [SuppressMessage("design", "CA1062", Justification = "Checked in Calling method.")]
        public Mri ShowOpenDialog()
        {
            var viewModel = m_resolver.Resolve<MacroOpenViewModel>();

            var result = m_dialogHost.ShowDialog(viewModel);
            if (result != true)
            {
                return null;
            }

            // A historical revision chosen from the context menu takes precedence over the
            // selected file.
            if (viewModel.SpecificMacroRevision != null)
            {
                return viewModel.SpecificMacroRevision;
            }

            // Otherwise the path of the selected file is returned. With no selection the result is
            // null.
            if (viewModel.SelectedFile?.Path != null)
            {
                return viewModel.SelectedFile?.Path;
            }

            return null;
        }

        #endregion
    }
}
