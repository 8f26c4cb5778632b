namespace ZallaRen.WpfClient.Modules.FormulaLanguage
{
	/// <summary>
	/// A token of formula text: its kind, its place in the text and the text itself.
	/// </summary>
	public sealed class CodeToken
	{
		public CodeToken(CodeTokenType type, int offset, string text)
		{
			Type = type;
			Offset = offset;
			Text = text;
		}

		public CodeTokenType Type { get; }

		public int Offset { get; }

		public string Text { get; }
	}

	/// <summary>
	/// The completions offered at a place of formula text: the text from <see cref="Offset"/> for
	/// <see cref="Length"/> characters is replaced by the one chosen.
	/// </summary>
	public sealed class CompletionResult
	{
		public CompletionResult(int offset, int length, IReadOnlyList<string> completions)
		{
			Offset = offset;
			Length = length;
			Completions = completions;
		}

		public int Offset { get; }

		public int Length { get; }

		public IReadOnlyList<string> Completions { get; }
	}
}
