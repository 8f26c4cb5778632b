namespace Belnetor.MainApp.Modules.MacroActivity;

/// <summary>
/// Represents macro activity view state.
/// </summary>
public interface IMacroActivityViewState
{
    /// <summary>
    /// Gets or sets the selected series repository (cross or normal tree).
    /// </summary>
    string? SelectedRepository { get; set; }
}
