using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace Belnetor.MainApp.Modules.MacroActivity;

/// <summary>
/// Class for checking the validity of macro file name.
/// </summary>
public static class MacroFileNameValidator
{
    /// <summary>
    /// The name must start with an ASCII letter and contain only ASCII letters and digits: "Macro1"
    /// matches; "1Macro", "my macro" and "" do not.
    /// </summary>
    [StringSyntax(StringSyntaxAttribute.Regex)]
    private const string ValidNamePattern = @"^[a-zA-Z][a-zA-Z0-9]*$";

    /// <summary>
    /// Checks if the file name is correct.
    /// </summary>
    public static bool IsValidFileName(string name) =>
        Regex.IsMatch(name, ValidNamePattern);
}
