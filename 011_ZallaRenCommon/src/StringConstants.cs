/*
 * Holds static read-only char arrays, each created once, that can be passed as separator sets to
 * character-splitting or trimming calls instead of allocating a new array on every call.
 */
namespace ZallaRen.Common;

public static class StringConstants
{
    public static readonly char[] SpaceSeparator = new char[]{' '};
    public static readonly char[] ColonSeparator = new char[]{':'};
    public static readonly char[] SemicolonSeparator = new char[]{';'};
    /// <summary>
    /// Holds both '\r' and '\n', so splitting on it treats a CRLF pair as two separators and yields
    /// an empty entry between them unless empty entries are removed.
    /// </summary>
    public static readonly char[] NewLineCharacters = new char[]{'\r', '\n'};
    public static readonly char[] PipeSeparator = new char[]{'|'};
    public static readonly char[] CommaSeparator = new char[]{','};
    public static readonly char[] QuoteSeparator = new char[]{'"'};
    public static readonly char[] SingleQuoteSeparator = new char[]{'\''};
    public static readonly char[] UnderscoreSeparator = new char[]{'_'};
    public static readonly char[] MinusSeparator = new char[]{'-'};
    public static readonly char[] PeriodSeparator = new char[]{'.'};
    public static readonly char[] SlashSeparator = new char[]{'/'};
    public static readonly char[] EqualSeparator = new char[]{'='};
    public static readonly char[] TabSeparator = new char[]{'\t'};
    public static readonly char[] AmpersandSeparator = new char[]{'&'};
    public static readonly char[] QuestionMarkSeparator = new char[]{'?'};
    public static readonly char[] ExclamationMarkSeparator = new char[]{'!'};
}
