/*
 * Presents a string to ANTLR as a character stream, one UTF-16 code unit per index, sized by the
 * string's length.
 */
using Antlr4.Runtime;

namespace ZallaRen.Common.AntlrHelpers
{
	public sealed class StringStream : BaseInputCharStream
	{
		private readonly string m_text;

		public StringStream(string text)
		{
			m_text = text;
			this.n = text.Length;
		}

		protected override int ValueAt(int i)
		{
			return m_text[i];
		}

		protected override string ConvertDataToString(int start, int count)
		{
			return m_text.Substring(start, count);
		}
	}
}
