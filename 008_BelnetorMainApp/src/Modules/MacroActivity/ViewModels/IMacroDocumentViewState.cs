namespace Belnetor.MainApp.Modules.MacroActivity.ViewModels;

/// <summary>
/// Represents macro document view state.
/// </summary>
public interface IMacroDocumentViewState
{
    /// <summary>
    /// The width is kept as a nullable string rather than a number.
    /// </summary>
    string? MetaInfoWidth { get; set; }
}
