/*
 * Shows the macro save-as and open dialogs, each of which returns the chosen Mri.
 */
using ZallaRen.Common;

namespace Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage
{
    public interface IMacroFileStoreController
    {
        Mri ShowSaveAsDialog(string suggestedFileName = null);
        Mri ShowOpenDialog();
    }
}
