namespace ZallaRen.WpfClient.Controls
{
	/// <summary>
	/// An error that a code editor language found in the text: from <see cref="Offset"/> for
	/// <see cref="Length"/> characters; the editor underlines it and shows the message as its tooltip.
	/// </summary>
	public sealed class CodeError
	{
		public CodeError(int offset, int length, string message)
		{
			Offset = offset;
			Length = length;
			Message = message;
		}

		public int Offset { get; }

		public int Length { get; }

		public string Message { get; }
	}

	/// <summary>
	/// A place in the text that refers to the same thing as the one under the caret.
	/// </summary>
	public sealed class CodeReference
	{
		public CodeReference(int offset, int length)
		{
			Offset = offset;
			Length = length;
		}

		public int Offset { get; }

		public int Length { get; }
	}

	/// <summary>
	/// The offsets of a matching pair of brackets.
	/// </summary>
	public sealed class BracketSearchResult
	{
		public BracketSearchResult(int openingBracketOffset, int closingBracketOffset)
		{
			OpeningBracketOffset = openingBracketOffset;
			ClosingBracketOffset = closingBracketOffset;
		}

		public int OpeningBracketOffset { get; }

		public int ClosingBracketOffset { get; }
	}
}
