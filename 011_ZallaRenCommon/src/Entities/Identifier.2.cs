using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Entities.Macro;
using ZallaRen.Common.Extensions;
using Antlr4.Runtime;

namespace ZallaRen.Common.Entities;

/// <summary>
/// Genesis identifier utility. You can use these functions to normalise and
/// partially validate a series identifier.
/// </summary>
public static class Identifier
{
    /// <summary>
    /// All genesis named variable(temporary series) begin with this
    /// </summary>
    public const string VariablePrefix = "var:";

    /// <summary>
    /// All genesis document list names begin with this
    /// </summary>
    public const string DocumentListPrefix = "list:doc:";

    /// <summary>
    /// All genesis in-house list names begin with this
    /// </summary>
    public const string InHouseListPrefix = "list:";

    /// <summary>
    /// All in-house document series begin with this
    /// </summary>
    public const string DocumentSeriesPrefix = "ih:mb:doc:";

    /// <summary>
    /// Pattern of a plain series identifier
    /// </summary>
    [StringSyntax("Regex")]
    private const string IdentifierPattern = @"^[a-zA-Z#][a-zA-Z0-9_:.]*$";

    private static readonly Regex MatchRegex = new(IdentifierPattern,
        RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// Characters that hint that the expression contains a series reference
    /// </summary>
    private static readonly char[] ReferenceHintCharacters = ['?', '['];

    /// <summary>
    /// Quote series identifier and clean up inner quotes
    /// </summary>
#pragma warning disable CA1055 // URI-like return types should not be strings
    [return: NotNullIfNotNull(nameof(identifier))]
    public static string Quote(string identifier)
#pragma warning restore CA1055 // URI-like return types should not be strings
    {
        ArgumentNullExceptionEx.ThrowIfNull(identifier, "identifier");

        // An empty string is returned as it is, not as a pair of quotes.
        if (identifier.Length == 0)
        {
            return identifier;
        }

        // If the item matches the basic series pattern then return it without quotes
        if (IdentifierRegex().IsMatch(identifier))
        {
            return identifier;
        }

        // Do not quote macro calls. If possible, the macro function should
        // have added the quotes itself as soon as it receives quoted string
        // args.
        if (IsMacro(identifier))
        {
            return identifier;
        }

        StringBuilder buffer = StringBuilderCache.GetOrCreate(16)
            .Append(identifier);

        // Backslashes must be doubled before quotes are escaped. In the other order, the backslash
        // added in front of a quote would be doubled as well.
        _ = buffer.Replace("\\", "\\\\");
        _ = buffer.Replace("\"", "\\\"");
        _ = buffer.Insert(0, '\"');
        _ = buffer.Append('\"');
        return StringBuilderCache.GetStringAndReturn(buffer);
    }

    /// <summary>
    /// Create a properly quoted expression containing the revision in braces
    /// </summary>
    /// <param name="identifier">Series identifier</param>
    /// <param name="revision">Series revision</param>
    /// <returns>Series expression</returns>
    public static string CreateSeriesExpression(string identifier, Revision? revision)
    {
        if (revision == null)
        {
            return Quote(identifier);
        }

        return $"{Quote(identifier)}{{{revision.Value.ToShortString()}}}";
    }

    /// <summary>
    /// Remove quotes and clean up inner quotes
    /// </summary>
    /// <param name="identifier">Quoted identifier</param>
    /// <returns>Unquoted, normalized idenfier</returns>
    public static string Unquote(string identifier)
    {
        ArgumentNullExceptionEx.ThrowIfNull(identifier, "identifier");

        identifier = identifier.Trim();

        // Only text that starts with a quote is changed. Unquoted text comes back trimmed only.
        if (identifier is not { Length: > 0 } || identifier[0] != '"')
        {
            return identifier;
        }

        StringBuilder buffer = StringBuilderCache.GetOrCreate(16)
            .Append(identifier);

        // Remove start and end quotes
        _ = buffer.Remove(0, 1);
        // The last character is removed without checking that it is a quote. A single '"' input
        // leaves an empty buffer at this point.
        if (buffer.Length > 0)
        {
            _ = buffer.Remove(buffer.Length - 1, 1);
        }

        // Normalize identifier to remove spaces between prefix and the identifier part
        while (buffer.Length > 0 && char.IsWhiteSpace(buffer[0]))
        {
            _ = buffer.Remove(0, 1);
        }
        while (buffer.Length > 0 && char.IsWhiteSpace(buffer[buffer.Length - 1]))
        {
            _ = buffer.Remove(buffer.Length - 1, 1);
        }

        // Unescape quotes
        _ = buffer.Replace("\\\"", "\"");

        // Unescape backslashes
        _ = buffer.Replace("\\\\", "\\");

        return StringBuilderCache.GetStringAndReturn(buffer);
    }

    /// <summary>
    /// Check that the supplied series identifier is valid. Parenthesis and whitespace are allowed
    /// </summary>
    /// <param name="identifier"></param>
    /// <returns></returns>
    public static bool IsValid(string identifier)
    {
        ArgumentNullExceptionEx.ThrowIfNull(identifier, "identifier");

        for (int i = 0; i < identifier.Length; ++i)
        {
            if (char.IsControl(identifier, i))
            {
                return false;
            }

            // Weird identifiers may contain weird whitespace (like %C2%A0, aka
            // "Non-breaking Space"). We need to be able to access any identifier,
            // even ill-defined ones found in a database.
            if (char.IsWhiteSpace(identifier, i) && identifier[i] != ' ')
            {
                continue;
            }
        }
        return true;
    }

    /// <summary>
    /// Check if the supplied identifier is an in-house series name
    /// </summary>
    /// <param name="identifier">Series identifier</param>
    /// <returns>True if in-house series</returns>
    public static bool IsInHouse(string identifier)
    {
        return StartsWith(identifier, "ih:");
    }

    /// <summary>
    /// Check if the supplied identifier is an in-house series name, either embedded in a macro or on its own
    /// </summary>
    /// <param name="identifier">Series identifier</param>
    /// <returns>True if in-house series</returns>
    public static bool IsAnyInHouse(string identifier)
    {
        if (IsInHouse(identifier))
        {
            return true;
        }

        if (IsMacro(identifier))
        {
            var parenthIndex = identifier.IndexOf('(');
            // This requires at least "(" plus three characters and a closing character, the
            // shortest text that could hold "ih:" inside the call. The slice drops the last
            // character, which is taken to be ')'.
            if (parenthIndex > 0 && identifier.Length - parenthIndex > 4)
            {
                return IsInHouse(identifier[(parenthIndex + 1)..^1]);
            }
        }
        return false;
    }

    /// <summary>
    /// Check if the supplied identifier is a named variable
    /// </summary>
    /// <param name="identifier">Series identifier</param>
    /// <returns>True if named variable</returns>
    public static bool IsVariable(string identifier)
    {
        return StartsWith(identifier, VariablePrefix);
    }

    /// <summary>
    /// Check if the supplied identifier is a macro call, i.e. starts with '#'
    /// </summary>
    /// <param name="identifier">Series identifier</param>
    /// <returns>True if macro call</returns>
    public static bool IsMacro(string identifier)
    {
        return identifier is not null && identifier.StartsWith('#');
    }

    /// <summary>
    /// Check if the supplied name is a list (internal or document)
    /// </summary>
    public static bool IsList(string identifier) =>
        IsInHouseList(identifier) || IsDocumentList(identifier);

    /// <summary>
    /// Check if the supplied name is an in-house list
    /// </summary>
    public static bool IsInHouseList(string identifier) =>
        StartsWith(identifier, InHouseListPrefix);

    /// <summary>
    /// Check if the supplied name is a document list
    /// </summary>
    public static bool IsDocumentList(string identifier) =>
        StartsWith(identifier, DocumentListPrefix);

    private static bool StartsWith(string identifier, string kind) =>
        identifier?.StartsWith(kind, StringComparison.OrdinalIgnoreCase) ?? false;

    /// <summary>
    /// Check if the supplied name is a formula alias
    /// </summary>
    public static bool IsFormulaAlias(string identifier) =>
        StartsWith(identifier, "fx:");

    /// <summary>
    /// Identifies relative references for resources (to be used in list items mainly)
    /// </summary>
    /// <param name="reference">Reference</param>
    /// <returns>True if the reference is relative, false otherwise</returns>
    public static bool IsRelativeReference(string reference)
    {
        return !IsEntityReference(reference);
    }

    /// <summary>
    /// Same as IsRelativeReference, but also recognizes Formula parameters as relative references
    /// </summary>
    /// <param name="reference">Reference</param>
    /// <returns>True if the reference is relative, false otherwise</returns>
    public static bool IsRelativeReferenceOrParameter(string reference)
    {
        // An '@' at the start marks a parameter. An empty string goes to the other check and
        // counts as an entity, so the result is false.
        return reference.Length > 0 && reference[0] == '@' || IsRelativeReference(reference);
    }

    /// <summary>
    /// Identifies entity references for resources (to be used in list items mainly)
    /// </summary>
    /// <param name="reference">Reference</param>
    /// <returns>True if the reference is an entity reference, false otherwise</returns>
    public static bool IsEntityReference(string reference)
    {
        // Text with no '?' or '[' is treated as an entity reference. Only text containing one of
        // them, and not a macro, formula alias or in-house name, counts as relative.
        return IsMacro(reference) || IsFormulaAlias(reference) || IsInHouse(reference) || reference.IndexOfAny(ReferenceHintCharacters) < 0;
    }

    /// <summary>
    /// Check if the supplied identifier is a document series
    /// </summary>
    /// <param name="name">Series identifier</param>
    /// <returns>True if document series</returns>
    public static bool IsDocumentSeries(string name)
    {
        ParsePrefix(name, out var prefix, out var id);
        // ParsePrefix lowercases the prefix, so "IH:MB:doc:x" matches here.
        return prefix == "mb" && (id?.StartsWith("doc:", StringComparison.OrdinalIgnoreCase) ?? false);
    }

    /// <summary>
    /// Check if the supplied identifier looks like a calculated series entity name
    /// </summary>
    public static bool IsCalculatedSeries(string identifier)
    {
        // This needs exactly four colons, as in 'ih:mb:doc:symbol:name'.
        return StartsWith(identifier, "ih:mb:") && identifier.CountCharacters(':') == 4;
    }

    /// <summary>
    /// Parse a calculated series entity name 'ih:mb:doc:symbol:name' to get 'name'. This is the userfacing
    /// ticker name and may need converting to seriesID:revisionID when going into the database
    /// </summary>
    public static string GetCalculatedSeriesName(string name)
    {
        return name[(name.LastIndexOf(':') + 1)..];
    }

    /// <summary>
    /// Split in two parts: prefix and id
    /// Possible prefixes: 'ih', 'list' or '' (empty).
    /// Macros return '#' prefix, and inner callnames are decomposed in a '#' prefix
    /// </summary>
    public static void ParsePrefix(string name, out string prefix, out string id)
    {
        if (name.StartsWith('#'))
        {
            prefix = "#";
            id = name;
            return;
        }

        // The split is capped at three parts, so colons after the second stay inside id.
        string[] parts = name.Split(StringConstants.ColonSeparator, 3);

        // Names with fewer than two colons have no prefix.
        if (parts.Length <= 2)
        {
            prefix = string.Empty;
            id = name.Trim();
            return;
        }

        if (!parts[0].Equals("ih", StringComparison.OrdinalIgnoreCase) && !parts[0].Equals("list", StringComparison.OrdinalIgnoreCase))
        {
            prefix = string.Empty;
            id = name.Trim();
            return;
        }

        // The prefix is the middle part, for example "ih:tr:x" gives prefix "tr". This means "ih"
        // and "list" themselves are never returned.
        prefix = parts[1].ToLowerInvariant();
        id = parts[2].Trim();
    }

    /// <summary>
    /// Normalize naming convention:
    /// * trim
    /// * lower case
    /// * remove whitespace after macro "start:"
    /// </summary>
    public static string Normalize(string name)
    {
        // Trim and lower case
        name = name.Trim().ToLowerInvariant();

        // Deal differently with macros
        if (IsMacro(name))
        {
            // Parse macro text
            MacroCallLexer macroLexer = new(new StringStream(name), (TextWriter)null, (TextWriter)null);
            // Error listeners are removed, so malformed macro text does not report errors. The
            // parser recovers, and whatever it recognized is rebuilt.
            macroLexer.RemoveErrorListeners();
            MacroCallParser parser = new(new CommonTokenStream(macroLexer), (TextWriter)null, (TextWriter)null);
            parser.RemoveErrorListeners();
            MacroCallParser.ReferenceContext reference = parser.reference();

            // Reconstitute name bit by bit, and return
            StringBuilder sb = StringBuilderCache.GetOrCreate(16);
            ReconstituteValue(sb, reference.value());
            return StringBuilderCache.GetStringAndReturn(sb);
        }

        // Non macro normalization:
        return RemoveColonSurroundingWhitespace(name);
    }

    private static Regex IdentifierRegex()
    {
        return MatchRegex;
    }

    internal static void ReconstituteValue(StringBuilder sb, MacroCallParser.ValueContext value)
    {
        switch (value)
        {
            case MacroCallParser.MacroContext macroContext:
                {
                    string macroName = macroContext.MACRONAME().GetText();
                    _ = sb.Append(macroName).Append('(');
                    MacroCallParser.ValueContext[] vals = macroContext.value();
                    // A separator goes between arguments but not after the last one, so arguments
                    // are always joined with ", ".
                    int last = vals.Length - 1;
                    vals.ForEachWithIndex((v, i) =>
                    {
                        ReconstituteValue(sb, v);
                        if (i < last)
                            _ = sb.Append(", ");
                    });
                    _ = sb.Append(')');
                    break;
                }
            case MacroCallParser.QuotedIdentifierContext ctx:
                // The string token is unquoted, tidied and quoted again, so inner escapes end up
                // in one consistent form.
                _ = sb.Append(Quote(RemoveColonSurroundingWhitespace(ctx.STRING().GetText())));
                break;
            case MacroCallParser.IdentifierContext ctx:
                _ = sb.Append(RemoveColonSurroundingWhitespace(ctx.ID().GetText()));
                break;
            case MacroCallParser.NumberContext ctx:
                _ = sb.Append(ctx.NUMBER().GetText());
                break;
        }
    }

    /// <summary>
    /// Remove whitespace immediately following the second colon in a potential series name
    /// </summary>
    /// <remarks>
    /// E.g. "ih:tr: SMI" becomes "ih:tr:SMI".
    /// This function is to fix up obviously-malformed series names.
    /// </remarks>
    /// <returns>name with whitespace after the second colon removed; if name is malformed then returns name</returns>
    internal static string RemoveColonSurroundingWhitespace(string text)
    {
        // Quoted '#' text is rejected here, so this throws for a quoted macro name inside a macro
        // argument.
        text = Unquote(text).Trim();

        if (text.StartsWith('#'))
        {
            throw new ArgumentException("Macro calls may not be enclosed in quotes.", nameof(text));
        }

        // Relative references and parameters are returned unchanged.
        if (IsRelativeReferenceOrParameter(text))
        {
            return text;
        }

        // If text looks like a series name, and it
        // has whitespace after its second colon then coerce it without whitespace
        var lastColon = text.IndexOf(':');
        if (lastColon >= 0)
        {
            var firstColon = text.IndexOf(':', lastColon + 1);
            if (firstColon >= 0)
            {
                var suffix = text[(firstColon + 1)..];
                var suffixTrimmed = suffix.Trim();
                if (suffix.Length != suffixTrimmed.Length)
                {
                    // For example, "ih:tr: SMI" becomes "ih:tr:SMI". Whitespace around the first
                    // colon is kept.
                    return text[..firstColon] + ":" + suffixTrimmed;
                }
            }
        }
        return text;
    }
}
