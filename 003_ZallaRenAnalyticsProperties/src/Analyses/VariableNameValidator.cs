/*
 * Checks variable names and returns an error message, or null when the name is acceptable.
 */
using System.Text.RegularExpressions;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses;

public static class VariableNameValidator
{
    [System.Diagnostics.CodeAnalysis.StringSyntax(System.Diagnostics.CodeAnalysis.StringSyntaxAttribute.Regex)]
    private const string NamePattern = @"^\w(?:[\w ]*\w)?$";
        
    /// <summary>
    /// A word character is needed at both ends, and only word characters and spaces may come
    /// between. So "a" and "a b" pass, while " a", "a " and "a-b" fail.
    /// </summary>
    private static readonly Regex NameRegexInstance = new Regex(@"^\w(?:[\w ]*\w)?$", 
        RegexOptions.Compiled | RegexOptions.CultureInvariant);
    
    public static string? ValidateName(string? name)
    {
        // Null and empty names are caught before the regex runs.
        if (name.IsNullOrEmpty())
        {
            return "Name cannot be empty";
        }

        // Check if the name matches our pattern (no leading/trailing spaces)
        if (!NameRegex().IsMatch(name))
        {
            return "Name may only contain letters, digits and space";
        }

        return null;
    }
    
    private static Regex NameRegex() => NameRegexInstance;
}
