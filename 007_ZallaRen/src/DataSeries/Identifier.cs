/*
 * Static helpers for series identifier strings: quoting, unquoting, classifying by prefix (ih:,
 * list:, fx:, a leading '#') or by reference hint characters, splitting off a prefix, and
 * normalizing. Normalize lower-cases the text first. It then parses macro calls with the ANTLR
 * MacroCall lexer and parser and rebuilds them with uniform spacing, and hands other text to
 * NormalizeString. Unquote undoes Quote's escaping of backslashes and double quotes.
 */
using System.Diagnostics.CodeAnalysis;

using ZallaRen.AntlrHelpers;
using ZallaRen.DataSeries.Macro;
using ZallaRen.Utilities;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;

namespace ZallaRen.DataSeries {

    public static class Identifier {

        /// <summary>
        /// Prefix for a list of documents
        /// </summary>
        public const string DocumentListPrefix = "list:doc:";

        /// <summary>
        /// Prefix for a In-house list
        /// </summary>
        public const string InHouseListPrefix = "list:";

        /// <summary>
        /// Prefix for a document series
        /// </summary>
        public const string DocumentSeriesPrefix = "ih:mb:doc:";

        /// <summary>
        /// Identifiers matching this need no quotes: a letter or '#' followed by letters, digits,
        /// '_', ':' or '.'.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex MatchRegex
            = new System.Text.RegularExpressions.Regex(IdentifierPattern,
                                                       System.Text.RegularExpressions.RegexOptions.CultureInvariant
                                                       | System.Text.RegularExpressions.RegexOptions.Compiled);

        /// <summary>
        /// Text containing either character, without an entity prefix, counts as a relative
        /// reference.
        /// </summary>
        [SuppressMessage("Performance", "CA1866:Use char overload")]
        private static readonly char[] ReferenceHintCharacters = new[] { '?', '[' };

        [StringSyntax("Regex")]
        private const string IdentifierPattern
            = @"^[a-zA-Z#][a-zA-Z0-9_:.]*$";

        /// <summary>
        /// Empty text, pattern matches and macros come back unchanged. Anything else is escaped and
        /// wrapped, so a"b becomes "a\"b".
        /// </summary>
        public static string Quote(string identifier) {
            System.ArgumentNullExceptionEx.ThrowIfNull(identifier, nameof(identifier));

            if (identifier.Length == 0) {
                return identifier;
            }
            if (MatchRegex.IsMatch(identifier)) {
                return identifier;
            }
            if (IsMacro(identifier)) {
                return identifier;
            }
            var sb = Utilities.StringBuilderCache.GetOrCreate(16).Append(identifier);
            // Backslashes are doubled before quotes are escaped; the reverse order would also
            // double the backslash added in front of each quote.
            sb.Replace(@"\", @"\\");
            sb.Replace("\"", "\\\"");
            sb.Insert(0, '"');
            sb.Append('"');
            return sb.GetStringAndReturn();
        }

        public static string CreateSeriesExpression(string identifier, Revision? revision) {
            if (!revision.HasValue) {
                return Quote(identifier);
            }
            else {
                return Quote(identifier) + "{" + revision.Value.ToShortString() + "}";
            }
        }

        /// <summary>
        /// After trimming, text not starting with a double quote is returned as is. Otherwise the
        /// first and last characters are dropped and the inside is trimmed. Escapes are then undone
        /// in the reverse order of Quote, so "a\"b" gives a"b.
        /// </summary>
        public static string Unquote(string identifier) {
            System.ArgumentNullExceptionEx.ThrowIfNull(identifier, nameof(identifier));
            identifier = identifier.Trim();
            if (identifier is not { Length: > 0 } || identifier[0] != '"') {
                return identifier;
            }
            var sb = Utilities.StringBuilderCache.GetOrCreate(16).Append(identifier);
            sb.Remove(0, 1);
            if (sb.Length > 0) {
                sb.Remove(sb.Length - 1, 1);
            }
            while (sb.Length > 0 && char.IsWhiteSpace(sb[0])) {
                sb.Remove(0, 1);
            }
            while (sb.Length > 0 && char.IsWhiteSpace(sb[sb.Length - 1])) {
                sb.Remove(sb.Length - 1, 1);
            }
            sb.Replace("\\\"", "\"");
            sb.Replace(@"\\", @"\");
            return sb.GetStringAndReturn();
        }

        /// <summary>
        /// Fails on the first control character; any other string, including an empty one, passes.
        /// </summary>
        public static bool IsValid(string identifier) {
            System.ArgumentNullExceptionEx.ThrowIfNull(identifier, nameof(identifier));
            for (int i = 0; i < identifier.Length; ++i) {
                if (char.IsControl(identifier, i)) {
                    return false;
                }
                if (char.IsWhiteSpace(identifier, i) && identifier[i] != ' ') {
                    continue;
                }
            }
            return true;
        }

        public static bool IsInHouse(string identifier) => StartsWith(identifier, "ih:");

        public static bool IsMacro(string identifier) => identifier?.StartsWith("#", System.StringComparison.Ordinal) ?? false;

        public static bool IsInHouseList(string identifier) => StartsWith(identifier, InHouseListPrefix);

        public static bool IsDocumentList(string identifier) => StartsWith(identifier, DocumentListPrefix);

        /// <summary>
        /// Case-insensitive ordinal prefix test used by the Is* checks; null gives false.
        /// </summary>
        private static bool StartsWith(string identifier, string kind) => identifier?.StartsWith(kind, System.StringComparison.OrdinalIgnoreCase) ?? false;

        public static bool IsFormulaAlias(string identifier) => StartsWith(identifier, "fx:");

        public static bool IsRelativeReference(string reference) => !IsEntityReference(reference);

        public static bool IsRelativeReferenceOrParameter(string reference) =>
            (reference.Length > 0 && reference[0] == '@') || IsRelativeReference(reference);

        /// <summary>
        /// Macros, fx: aliases, ih: identifiers and text without '?' or '[' are entity references,
        /// and IsRelativeReference is the exact complement. A null reference gets past the prefix
        /// checks to IndexOfAny, so it must not be null.
        /// </summary>
        public static bool IsEntityReference(string reference) =>
            IsMacro(reference) || IsFormulaAlias(reference) || IsInHouse(reference) || reference.IndexOfAny(ReferenceHintCharacters) < 0;

        /// <summary>
        /// Relies on ParsePrefix lower-casing the prefix: ih:MB:Doc:x yields mb and Doc:x, so it
        /// matches, and a list: first part matches too.
        /// </summary>
        public static bool IsDocumentSeries(string name) {
            ParsePrefix(name, out string prefix, out string id);
            return prefix == "mb" && id.StartsWith("doc:", System.StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsCalculatedSeries(string identifier) => StartsWith(identifier, "ih:mb:") && identifier.CountCharacters(':') == 4;

        /// <summary>
        /// Returns the text after the last colon, e.g. s from ih:mb:p:c:s; with no colon the offset
        /// is 0 and the whole name comes back.
        /// </summary>
        public static string GetCalculatedSeriesName(string name) {
            var source = name;
            var offset = name.LastIndexOf(':') + 1;
            var newLength = source.Length - offset;
            var result = source.Substring(offset, newLength);
            return result;
        }

        /// <summary>
        /// Get the central database data-provider derived from an in-house series identifier.
        /// </summary>
        /// <remarks>
        /// The series identifier must follow the format ih:mb:data-provider:data-collection:data-series.
        /// </remarks>
        /// <param name="identifier">Series identifier.</param>
        /// <param name="provider">
        /// When this function returns {true}, contains the name of the central database data-provider,
        /// otherwise, set to {null}.
        /// </param>
        /// <returns>
        /// {true} if a non-empty central database data-provider name was found; {false} otherwise.
        /// </returns>
        public static bool TryGetCentralDatabaseSeriesProvider(string identifier, out string provider) {
            provider = null;
            if (!IsInHouse(identifier)) {
                return false;
            }
            ParsePrefix(identifier, out var prefix, out var id);
            if (!string.Equals(prefix, "mb", System.StringComparison.OrdinalIgnoreCase)) {
                return false;
            }
            // After ParsePrefix, ih:mb:p:c:s leaves id p:c:s and yields p, while ih:mb:p (one
            // part) and ih:mb::c (empty first part) fail.
            var parts = id.Split(ZallaRen.Utilities.StringUtilities.ColonSeparator);
            if (parts.Length < 2) {
                return false;
            }
            var providerName = parts[0];
            if (string.IsNullOrEmpty(providerName)) {
                return false;
            }
            provider = providerName;
            return true;
        }

        /// <summary>
        /// name must not be null. Only with at least three colon parts and a first part of ih or
        /// list (any case) does the second part become the lower-cased prefix and the trimmed rest
        /// the id, so LIST:Abc:x:y gives abc and x:y. Other names get an empty prefix and their
        /// trimmed self.
        /// </summary>
        public static void ParsePrefix(string name, out string prefix, out string id) {
            if (name.StartsWith('#')) {
                prefix = "#";
                id = name;
                return;
            }
            var components = name.Split(Utilities.StringUtilities.ColonSeparator, 3);
            if (components.Length <= 2) {
                prefix = string.Empty;
                id = name.Trim();
                return;
            }
            if (!components[0].Equals("ih", System.StringComparison.OrdinalIgnoreCase) &&
                !components[0].Equals("list", System.StringComparison.OrdinalIgnoreCase)) {
                prefix = string.Empty;
                id = name.Trim();
                return;
            }
            prefix = components[1].ToLowerInvariant();
            id = components[2].Trim();
        }

        /// <summary>
        /// Convert a Series Read Anything String to Normalized version
        /// </summary>
        /// <param name="name">Series Read Anything String</param>
        /// <returns>Normalized Series Read Anything String</returns>
        public static string Normalize(string name) {
            // Lower-casing happens before parsing, so quoted contents and macro names are
            // lower-cased too.
            name = name.Trim().ToLowerInvariant();
            if (IsMacro(name)) {
                // parse macro calls like
                //  #beta(x, #plus(y,42), factor, 1.2)
                var lexer = new MacroCallLexer(new StringStream(name));
                // Removing the default console listeners keeps malformed macro calls from being
                // reported.
                lexer.RemoveErrorListeners();
                var parser = new MacroCallParser(new CommonTokenStream(lexer));
                parser.RemoveErrorListeners();
                var macroContext = parser.reference();
                var sb = StringBuilderCache.GetOrCreate(16);
                ConvertValue(sb, macroContext.value());
                return sb.GetStringAndReturn();

                // Recurses into nested macros and joins arguments with a comma and a space. Quoted
                // strings are normalized and re-quoted, identifiers normalized, and numbers copied
                // as written; any other context type adds nothing.
                static void ConvertValue(System.Text.StringBuilder sb, MacroCallParser.ValueContext value) {
                    switch (value) {
                        case MacroCallParser.MacroContext macro: {
                            var macroName = macro.MACRONAME().GetText();
                            var valueContexts = macro.value();
                            var last = valueContexts.Length - 1;
                            sb.Append(macroName).Append('(');
                            valueContexts.ForEachWithIndex((v, i) => {
                                ConvertValue(sb, v);
                                if (i < last) {
                                    sb.Append(", ");
                                }
                            });
                            sb.Append(')');
                            break;
                        }

                        case MacroCallParser.QuotedIdentifierContext quotedId: {
                            // A quoted argument whose content starts with '#' makes
                            // NormalizeString throw.
                            var stringValue = NormalizeString(quotedId.STRING().GetText());
                            sb.Append(Quote(stringValue));
                            break;
                        }

                        case MacroCallParser.IdentifierContext id: {
                            var idValue = NormalizeString(id.ID().GetText());
                            sb.Append(idValue);
                            break;
                        }

                        case MacroCallParser.NumberContext number: {
                            var numberValue = number.NUMBER().GetText();
                            sb.Append(numberValue);
                            break;
                        }
                    }
                }
            }
            else {
                return NormalizeString(name);
            }
        }

        /// <summary>
        /// Relative references, parameters and text with fewer than three colon parts are returned
        /// after unquoting and trimming. Otherwise only the third part is trimmed, so ih:mb: x
        /// gives ih:mb:x.
        /// </summary>
        internal static string NormalizeString(string text) {
            text = Unquote(text).Trim();
            if (text.StartsWith('#')) {
                throw new System.ArgumentException(
                    "Macro calls may not be enclosed in quotes.", nameof(text));
            }
            if (IsRelativeReferenceOrParameter(text)) {
                return text;
            }
            var parts = text.Split(ZallaRen.Utilities.StringUtilities.ColonSeparator, 3);
            if (parts.Length <= 2) {
                return text;
            }
            return parts[0] + ":" + parts[1] + ":" + parts[2].Trim();
        }

    }

}
