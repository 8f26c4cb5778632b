using System.Collections.Generic;
using ZallaRen.Common;

namespace Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage;

/// <summary>
/// Responsible for selecting a macro file to save or load
/// </summary>
public interface IMacroFileStoreController
{
    /// <summary>
    /// Show a file save as dialog to select a new macro path to save the macro to
    /// </summary>
    /// <returns></returns>
    Mri ShowSaveAsDialog(string? suggestedFileName = null);


    /// <summary>
    /// Show a file open dialog to select a new macro file to load
    /// </summary>
    /// <returns>The selected Macro files. null if the user cancelled</returns>
    IReadOnlyCollection<Mri> ShowOpenDialog();
}
