/*
 * Opens the rename confirmation dialog modally and reports its outcome. It creates a fresh view
 * model from the factory and initializes it with the referring documents, the name, the target
 * folder and the path. After the dialog closes it copies the edited name into Name and returns the
 * dialog's proceed flag.
 */
using System;
using System.Collections.Generic;

using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MyListsActivity.Views
{
    public sealed class ConfirmRenameDialogController
    {
        private readonly ILogger m_logger;
        private readonly Func<ConfirmRenameDialogViewModel> m_confirmDialog;
        private readonly IModalDialogHost m_dialogHost;

        public ConfirmRenameDialogController(ILogger logger, Func<ConfirmRenameDialogViewModel> confirmDialog, IModalDialogHost dialogHost)
        {
            m_logger = logger;
            m_dialogHost = dialogHost;
            m_confirmDialog = confirmDialog;
        }

        public string Name { get; private set; }

        public bool? ShowDialog(IReadOnlyCollection<ReferringFileItem> referringDocuments, string name,
            MyListsDirectoryViewModel selectedRepository, Mri currentPath, bool canRename)
        {
            m_logger.LogDebug("Showing confirm rename dialog.");

            // A new dialog view model is created on every call, so no state carries over from an
            // earlier showing.
            var dialog = m_confirmDialog();
            dialog.Initialize(referringDocuments, name, selectedRepository, currentPath, canRename);

            // Blocks until the dialog closes, which is why Name and the result can be read
            // straight afterwards.
            m_dialogHost.ShowDialog(dialog);

            // Copied whether or not the user confirmed, so callers should check the returned value
            // first.
            Name = dialog.Name;

            // True only if OK was executed; otherwise it stays null.
            return dialog.ProceedWithRename;
        }
    }
}
