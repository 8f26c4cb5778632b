using Antlr4.Runtime;

namespace ZallaRen.Common.AntlrHelpers
{
    /// <summary>
    /// A very fast input stream used to read from a string.
    /// </summary>
    public sealed class StringStream : BaseInputCharStream
    {
        private readonly string m_text;

        /// <summary>
        /// Initializes the stream with the script we're intended to compile.
        /// </summary>
        /// <param name="text">The script</param>
        public StringStream(string text)
        {
            m_text = text;
            // n is the base stream's length. The base stream uses it to detect the end of input.
            n = text.Length;
        }

        /// <inheritdoc />
        protected override int ValueAt(int i)
        {
            // Returns a UTF-16 code unit, so a surrogate pair is read as two symbols.
            return m_text[i];
        }

        /// <inheritdoc />
        protected override string ConvertDataToString(int start, int count)
        {
            return m_text.Substring(start, count);
        }
    }
}
