/*
 * Feeds a string to ANTLR one UTF-16 char per symbol, setting the base class's length field n from
 * the string.
 */
using Antlr4.Runtime;

namespace ZallaRen.AntlrHelpers;

public sealed class StringStream : BaseInputCharStream
{
    private readonly string m_text;

    public StringStream(string text)
    {
        m_text = text;
        n = text.Length;
    }

    protected override int ValueAt(int i) =>
        m_text[i];

    protected override string ConvertDataToString(int start, int count) =>
        m_text.Substring(start, count);
}
