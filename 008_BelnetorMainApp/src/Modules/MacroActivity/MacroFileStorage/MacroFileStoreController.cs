/*
 * Opens the macro file dialogs and turns the user's choices into Mri paths. Each call resolves a
 * fresh view model, shows it modally through the dialog host, and reads its result after the
 * dialog closes.
 */
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient;

namespace Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage;

public sealed class MacroFileStoreController(IResolver resolver, IModalDialogHost dialogHost) : IMacroFileStoreController
{
    private readonly IResolver m_resolver = resolver;
    private readonly IModalDialogHost m_dialogHost = dialogHost;

    public Mri? ShowSaveAsDialog(string suggestedFileName = null)
    {
        var dialog = m_resolver.Resolve<MacroSaveAsViewModel>();
        dialog.NewFileName = suggestedFileName;
        // Returns null unless the dialog closed with true; the path then comes from the dialog's
        // NewPath.
        return m_dialogHost.ShowDialog(dialog) != true ? null : dialog.NewPath;
    }

    public IReadOnlyCollection<Mri> ShowOpenDialog()
    {
        var dialog = m_resolver.Resolve<MacroOpenViewModel>();
        if (m_dialogHost.ShowDialog(dialog) != true)
            return null;

        // A chosen historical revision takes priority over the selected files. Null is returned on
        // cancel, or if nothing was selected.
        if (dialog.SpecificMacroRevision != null)
            return new[] { dialog.SpecificMacroRevision };

        if (dialog.SelectedFiles.Count > 0)
            return dialog.SelectedFiles.Select(f => f.Path).AsReadOnlyCollection();

        return null;
    }
}
