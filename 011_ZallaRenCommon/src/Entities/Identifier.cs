using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.RegularExpressions;

using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Entities.Macro;
using ZallaRen.Common.Extensions;

using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

using Macro_MacroCallLexer = ZallaRen.Common.Entities.Macro.MacroCallLexer;
using Macro_MacroCallParser = ZallaRen.Common.Entities.Macro.MacroCallParser;

namespace ZallaRen.Common.Entities;

/// <summary>
///     Provides helpers to read and write data-entity identifiers.
/// </summary>
public static class Identifier
{
    /// <summary>
    ///     The variable prefix.
    /// </summary>
    public const string VariablePrefix = "var:";

    /// <summary>
    ///     The document list prefix.
    /// </summary>
    public const string DocumentListPrefix = "list:doc:";

    /// <summary>
    ///     The in-house list prefix.
    /// </summary>
    public const string InHouseListPrefix = "list:";

    /// <summary>
    ///     The document series prefix.
    /// </summary>
    public const string DocumentSeriesPrefix = "ih:mb:doc:";

    [StringSyntax("Regex")]
    private const string IdentifierPattern = "^[a-zA-Z#][a-zA-Z0-9_:.]*$";

    /// <summary>
    /// Text starting with an ASCII letter or '#' and followed only by ASCII letters, digits, '_',
    /// ':' or '.' is left unquoted, e.g. ih:mb:abc.
    /// </summary>
    private static readonly Regex MatchRegex =
        new("^[a-zA-Z#][a-zA-Z0-9_:.]*$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// Either character marks a reference as relative unless an entity prefix applies; see
    /// IsEntityReference.
    /// </summary>
    private static readonly char[] ReferenceHintCharacters = ['?', '['];

    /// <summary>
    ///     Quotes the specified identifier to make sure it reads back as specified.
    /// </summary>
    /// <param name="identifier">The identifier to quote.</param>
    /// <returns>Quoted identifier</returns>
    public static string Quote(string identifier)
    {
        ArgumentNullExceptionEx.ThrowIfNull(identifier, nameof(identifier));
        // Empty input stays empty rather than becoming a pair of quotes.
        if (identifier.Length == 0)
        {
            return identifier;
        }

        if (IdentifierRegex().IsMatch(identifier))
        {
            return identifier;
        }

        // Macro calls are never quoted, even with spaces inside, because NormalizeIdentifier
        // rejects quoted text starting with '#'.
        if (IsMacro(identifier))
        {
            return identifier;
        }

        var builder = StringBuilderCache.GetOrCreate()
            .Append(identifier);

        // Backslashes are doubled before quotes are escaped. The other order would double the
        // backslashes just added. Example: a"b\c becomes "a\"b\\c".
        builder.Replace(@"\", @"\\");
        builder.Replace("\"", @"\""");
        builder.Insert(0, '"');
        builder.Append('"');
        return builder.GetStringAndReturn();
    }

    /// <summary>
    ///     Creates the series expression for the given identifier and optional revision.
    /// </summary>
    /// <param name="identifier">The identifier.</param>
    /// <param name="revision">The revision.</param>
    public static string CreateSeriesExpression(string identifier, Revision? revision)
    {
        if (revision == null)
        {
            return Quote(identifier);
        }

        // The revision follows the quoted identifier in braces.
        return Quote(identifier) + "{" + revision.Value.ToShortString() + "}";
    }

    /// <summary>
    ///     Unquotes the specified identifier to make sure it read back as specified.
    /// </summary>
    /// <param name="identifier">The identifier to unquote.</param>
    /// <returns>Unquoted identifier</returns>
    public static string Unquote(string identifier)
    {
        ArgumentNullExceptionEx.ThrowIfNull(identifier, nameof(identifier));
        identifier = identifier.Trim();
        // Only text that starts with a quote after trimming is unescaped. Anything else is
        // returned trimmed.
        if (identifier.Length == 0 || identifier[0] != '"')
        {
            return identifier;
        }

        var builder = StringBuilderCache.GetOrCreate()
            .Append(identifier);

        // The first and last characters are dropped as the quotes. Whitespace just inside them is
        // trimmed too, so leading or trailing spaces never survive a Quote and Unquote round trip.
        builder.Remove(0, 1);
        if (builder.Length > 0)
        {
            builder.Remove(builder.Length - 1, 1);
        }
        while (builder.Length > 0 && char.IsWhiteSpace(builder[0]))
        {
            builder.Remove(0, 1);
        }

        while (builder.Length > 0 && char.IsWhiteSpace(builder[builder.Length - 1]))
        {
            builder.Remove(builder.Length - 1, 1);
        }

        // Undoes Quote's escapes in reverse order, quotes first.
        builder.Replace(@"\""", "\"");
        builder.Replace(@"\\", @"\");
        return builder.GetStringAndReturn();
    }

    /// <summary>
    ///     Determines whether <paramref name="identifier" /> contains no control characters. Other whitespace than
    ///     spaces is accepted, so that ill-defined identifiers found in a database stay accessible.
    /// </summary>
    /// <param name="identifier">The identifier.</param>
    public static bool IsValid(string identifier)
    {
        ArgumentNullExceptionEx.ThrowIfNull(identifier, nameof(identifier));

        for (var i = 0; i < identifier.Length; ++i)
        {
            if (char.IsControl(identifier, i))
            {
                return false;
            }

            if (char.IsWhiteSpace(identifier, i) && identifier[i] != ' ')
            {
                continue;
            }
        }

        return true;
    }

    /// <summary>
    ///     Determines whether <paramref name="identifier" /> is an in-house identifier.
    /// </summary>
    /// <param name="identifier">The identifier.</param>
    public static bool IsInHouse(string? identifier)
    {
        return StartsWith(identifier, "ih:");
    }

    /// <summary>
    ///     Determines whether <paramref name="identifier" /> is any form of in-house identifier, including in-house macro
    ///     calls.
    /// </summary>
    /// <param name="identifier">The identifier.</param>
    public static bool IsAnyInHouse(string? identifier)
    {
        if (!IsInHouse(identifier))
        {
            if (IsMacro(identifier))
            {
                // Only the text between the first '(' and the final character is checked, by
                // prefix and not recursively. #f(ih:x, y) counts, #f(#g(ih:x)) does not. The
                // length test requires at least three characters plus the closing one after '('.
                var index = identifier!.IndexOf('(');
                if (index > 0 && identifier.Length - index > 4)
                {
                    return IsInHouse(identifier[(index + 1)..^1]);
                }
            }

            return false;
        }

        return true;
    }

    /// <summary>
    ///     Determines whether <paramref name="identifier" /> is an variable identifier.
    /// </summary>
    /// <param name="identifier">The identifier.</param>
    public static bool IsVariable(string? identifier)
    {
        return StartsWith(identifier, VariablePrefix);
    }

    /// <summary>
    ///     Determines whether <paramref name="identifier" /> is a macro identifier.
    /// </summary>
    /// <param name="identifier">The identifier.</param>
    public static bool IsMacro(string? identifier)
    {
        if (identifier == null)
        {
            return false;
        }

        // No trimming is done, so a leading space stops the text counting as a macro.
        return identifier.StartsWith('#');
    }

    /// <summary>
    ///     Determines whether <paramref name="identifier" /> is a data list.
    /// </summary>
    /// <param name="identifier">The identifier.</param>
    public static bool IsList(string? identifier)
    {
        return IsInHouseList(identifier) || IsDocumentList(identifier);
    }

    /// <summary>
    ///     Determines whether <paramref name="identifier" /> is an in-house data list.
    /// </summary>
    /// <param name="identifier">The identifier.</param>
    public static bool IsInHouseList(string? identifier)
    {
        // A document list also starts with list:, so this returns true for document lists as well.
        return StartsWith(identifier, InHouseListPrefix);
    }

    /// <summary>
    ///     Determines whether <paramref name="identifier" /> is a document data list.
    /// </summary>
    /// <param name="identifier">The identifier.</param>
    public static bool IsDocumentList(string? identifier)
    {
        return StartsWith(identifier, DocumentListPrefix);
    }

    private static bool StartsWith(string? identifier, string kind)
    {
        // Prefixes match ignoring case, and null never matches.
        return identifier?.StartsWith(kind, StringComparison.OrdinalIgnoreCase) ?? false;
    }

    /// <summary>
    ///     Gets a value indicating whether <paramref name="identifier" /> has a 'fx' prefix.
    /// </summary>
    /// <param name="identifier">The identifier.</param>
    public static bool IsFormulaAlias(string? identifier)
    {
        return StartsWith(identifier, "fx:");
    }

    /// <summary>
    ///     Gets a value indicating whether <paramref name="reference" /> refers to a relative reference.
    /// </summary>
    /// <param name="reference">The reference.</param>
    public static bool IsRelativeReference(string reference)
    {
        return !IsEntityReference(reference);
    }

    /// <summary>
    ///     Gets a value indicating whether <paramref name="reference" /> refers to a relative data reference or a parameter
    ///     reference.
    /// </summary>
    /// <param name="reference">The reference.</param>
    public static bool IsRelativeReferenceOrParameter(string reference)
    {
        // A leading '@' marks a parameter even when the rest would be an entity reference.
        return (reference.Length > 0 && reference[0] == '@') || IsRelativeReference(reference);
    }

    /// <summary>
    ///     Gets a value indicating whether <paramref name="reference" /> refers to an entity.
    /// </summary>
    /// <param name="reference">The reference.</param>
    public static bool IsEntityReference(string reference)
    {
        // A reference is relative only when it contains '?' or '[' and has no macro, fx: or ih:
        // prefix. An empty string counts as an entity.
        return IsMacro(reference) || IsFormulaAlias(reference) || IsInHouse(reference) ||
               reference.IndexOfAny(ReferenceHintCharacters) < 0;
    }

    /// <summary>
    ///     Determines whether <paramref name="name" /> is a document series name.
    /// </summary>
    /// <param name="name">The name.</param>
    public static bool IsDocumentSeries(string name)
    {
        ParsePrefix(name, out var prefix, out var id);
        // ParsePrefix lowercases the prefix, so IH:MB:doc:x matches. A list: first part with mb
        // matches as well.
        return prefix == "mb" && (id?.StartsWith("doc:", StringComparison.OrdinalIgnoreCase) ?? false);
    }

    /// <summary>
    ///     Determines whether <paramref name="identifier" /> is an in-house calculated series name.
    /// </summary>
    /// <param name="identifier">The identifier.</param>
    public static bool IsCalculatedSeries(string identifier)
    {
        return StartsWith(identifier, "ih:mb:") && identifier.CountCharacters(':') == 4;
    }

    /// <summary>
    ///     Gets the calculated series name by extracting the last component of its identifier
    /// </summary>
    /// <param name="name">The identifier.</param>
    public static string GetCalculatedSeriesName(string name)
    {
        // Without any colon the whole name is returned. ih:mb:a:b:c gives c.
        return name.Substring(name.LastIndexOf(':') + 1);
    }

    /// <summary>
    ///     Parses the given <paramref name="name" /> into a <paramref name="prefix" /> and an <paramref name="id" />.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="prefix">The prefix.</param>
    /// <param name="id">The identifier.</param>
    public static void ParsePrefix(string name, out string prefix, out string id)
    {
        // Macro calls get '#' as prefix and keep the untrimmed name as id.
        if (name.StartsWith('#'))
        {
            prefix = "#";
            id = name;
            return;
        }

        // The split yields at most three parts, so the id keeps every later separator. Fewer than
        // three parts means no prefix.
        var prefixes = name.Split(StringConstants.ColonSeparator, 3);
        if (prefixes.Length <= 2)
        {
            prefix = string.Empty;
            id = name.Trim();
            return;
        }

        // Only ih and list (any case) carry a prefix. The prefix is the second part lowercased and
        // the id is the trimmed rest.
        if (!prefixes[0].Equals("ih", StringComparison.OrdinalIgnoreCase) &&
            !prefixes[0].Equals("list", StringComparison.OrdinalIgnoreCase))
        {
            prefix = string.Empty;
            id = name.Trim();
            return;
        }

        prefix = prefixes[1].ToLowerInvariant();
        id = prefixes[2].Trim();
    }

    /// <summary>
    ///     Normalizes the specified <paramref name="name" />
    /// </summary>
    /// <param name="name">The name.</param>
    public static string Normalize(string name)
    {
        // The whole text is lowercased first, including quoted parts inside macro calls.
        name = name.Trim().ToLowerInvariant();
        if (IsMacro(name))
        {
            var lexer = new Macro_MacroCallLexer(new StringStream(name));
            // Without error listeners, malformed input reports nothing, and whatever the parser
            // recovers is normalised.
            lexer.RemoveErrorListeners();
            var parser = new Macro_MacroCallParser(new CommonTokenStream(lexer));
            parser.RemoveErrorListeners();
            var value = parser.reference();
            var sb = StringBuilderCache.GetOrCreate();
            NormalizeValue(sb, value.value());
            return sb.GetStringAndReturn();
        }

        return NormalizeIdentifier(name);
    }

    private static Regex IdentifierRegex()
    {
        return MatchRegex;
    }

    internal static void NormalizeValue(StringBuilder sb, Macro_MacroCallParser.ValueContext value)
    {
        // Value kinds not listed here append nothing.
        switch (value)
        {
            case Macro_MacroCallParser.MacroContext macroCall:
                var id = macroCall.MACRONAME().GetText();
                // Arguments are rewritten with exactly one ", " between them, so spacing
                // differences disappear.
                sb.Append(id).Append('(');
                var valueContexts = macroCall.value();
                var last = valueContexts.Length - 1;
                valueContexts.ForEachWithIndex((v, i) =>
                {
                    NormalizeValue(sb, v);
                    if (i < last)
                    {
                        sb.Append(", ");
                    }
                });
                sb.Append(')');
                break;
            case Macro_MacroCallParser.QuotedIdentifierContext qid:
                var text = qid.STRING().GetText();
                // Requoting after normalising drops the quotes when the result matches the plain
                // identifier pattern.
                sb.Append(Quote(NormalizeIdentifier(text)));
                break;
            case Macro_MacroCallParser.IdentifierContext identifier:
                sb.Append(NormalizeIdentifier(identifier.ID().GetText()));
                break;
            case Macro_MacroCallParser.NumberContext numberContext:
                sb.Append(numberContext.NUMBER().GetText());
                break;
        }
    }

    internal static string NormalizeIdentifier(string text)
    {
        text = Unquote(text).Trim();

        // After unquoting, a leading '#' can only come from a quoted string, which may not hold a
        // macro call.
        if (text.StartsWith('#'))
        {
            throw new ArgumentException("Macro calls may not be enclosed in quotes.", nameof(text));
        }

        // Relative references and parameters skip the colon trimming below.
        if (IsRelativeReferenceOrParameter(text))
        {
            return text;
        }

        // Only whitespace right after the second colon is removed, e.g. "ih:mb:  abc" becomes
        // "ih:mb:abc". Text with fewer than two colons is unchanged.
        var index = text.IndexOf(':');
        if (index >= 0)
        {
            index = text.IndexOf(':', index + 1);
            if (index >= 0)
            {
                var d = text.Substring(index + 1);
                var t = d.Trim();
                if (d.Length != t.Length)
                {
                    return text.Substring(0, index) + ':' + t;
                }
            }
        }

        return text;
    }
}
