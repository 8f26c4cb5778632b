/*
 * Keeps a formula editor's token list and error list in step with its text. On every text change
 * it lexes and parses the whole text again, stores the tokens, and gathers lexer, parser, formula
 * and tooltip-provider errors before it redraws the view. Bracket matching, reference finding,
 * token lookup, tooltips, completions and the nested colorizer all read the same stored token
 * list, so they see the text as it was at the last Update. Attach both subscribes and updates at
 * once. Detach stops the updates but leaves the last tokens and errors in place. The parse mode,
 * context and provider properties take effect only at the next Update, not when they are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using Antlr4.Runtime;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.WpfClient.Controls;

namespace ZallaRen.WpfClient.Modules.FormulaLanguage
{
	/// <summary>
	/// The formula language in the code editor: on each change the text is read as a formula (or, while
	/// a function declaration is edited, as one) with the formula language's lexer and parser; the
	/// tokens colour the text, match brackets and find the other uses of a name, the syntax errors and,
	/// with a parse context, the formula's own errors (unknown functions, variables) are marked, and
	/// names get the tooltips of the tooltip provider. Completions are the document's variables,
	/// series and lists that start with the name at the caret.
	/// </summary>
	[CLSCompliant(false)]
	public sealed class FormulaCodeEditorLanguage : IFormulaCodeEditorLanguage
	{
		private readonly IBuiltInFunctionProvider m_builtInFunctions;
		private CodeEditor? m_editor;
		/// <summary>
		/// Tokens of the last Update in text order, without the end-of-file token. Every offset
		/// lookup scans this list, and it starts empty, so lookups before Attach find nothing.
		/// </summary>
		private IList<IToken> m_tokens = Array.Empty<IToken>();
		/// <summary>
		/// Each Update replaces this whole list instead of clearing it, so a list a caller got from
		/// Errors earlier keeps its old contents.
		/// </summary>
		private List<CodeError> m_errors = new();

		public FormulaCodeEditorLanguage(IBuiltInFunctionProvider builtInFunctions)
		{
			m_builtInFunctions = builtInFunctions;
		}

		/// <summary>
		/// While this is null only syntax and tooltip-provider errors are reported, because the
		/// formula checks in Update need a context.
		/// </summary>
		public IFormulaParseContext ParseContext { get; set; } = null!;

		public IToolTipForIdentifierProvider ToolTipProvider { get; set; } = null!;

		public bool IsEditingFunctionDeclaration { get; set; }

		public bool IsEditingGlobalFunctionDeclaration { get; set; }

		public IDictionary<string, DownloadResult<IEntityContent>> DocumentEntities { get; set; } = null!;

		public IDictionary<string, DownloadResult<string>> DocumentLists { get; set; } = null!;

		/// <summary>
		/// Keys are offered as completions, compared ignoring case, and values serve as tooltips,
		/// looked up with the dictionary's own comparer.
		/// </summary>
		public Dictionary<string, string> VariableDescriptions { get; set; } = null!;

		public IList<CodeError> Errors => m_errors;

		public event EventHandler<EventArgs>? ErrorsChanged;

		public void Attach(CodeEditor editor)
		{
			m_editor = editor;
			// Subscribed before the first Update so that every later edit reads the text again.
			editor.TextChanged += OnTextChanged;
			// Reads the text already in the editor, so tokens and errors exist before the first
			// edit.
			Update();
		}

		public void Detach()
		{
			if (m_editor != null)
				m_editor.TextChanged -= OnTextChanged;
			m_editor = null;
		}

		public ColorizingTransformer CreateColorizer() => new Colorizer(this);

		/// <summary>
		/// Matches an opening parenthesis under the offset, or else a closing one that ends just
		/// before it. Gives null when neither is there or the bracket has no partner.
		/// </summary>
		public BracketSearchResult FindBrackets(int offset)
		{
			int index = TokenIndexAt(offset);
			// Example: in "f(a)" with the caret at 4, no token covers offset 4, so the RPAREN at 3
			// is taken and the search runs backwards.
			if (index < 0 || m_tokens[index].Type != FormulaLanguageLexer.LPAREN)
				index = TokenIndexAt(offset - 1) is var before && before >= 0 && m_tokens[before].Type == FormulaLanguageLexer.RPAREN ? before : -1;
			if (index < 0)
				return null!;

			bool forward = m_tokens[index].Type == FormulaLanguageLexer.LPAREN;
			int depth = 0;
			// Walks away from the start bracket and counts depth; the start bracket itself makes
			// the depth 1, so the first return to zero marks its partner. For "((a))" from index 0
			// the depth runs 1, 2, 2, 1, 0 and the partner is index 4.
			for (int i = index; i >= 0 && i < m_tokens.Count; i += forward ? 1 : -1)
			{
				if (m_tokens[i].Type == FormulaLanguageLexer.LPAREN)
					depth += forward ? 1 : -1;
				else if (m_tokens[i].Type == FormulaLanguageLexer.RPAREN)
					depth += forward ? -1 : 1;
				// The result always lists the opening bracket's offset first, whichever way the
				// search ran.
				if (depth == 0)
					return forward ? new BracketSearchResult(m_tokens[index].StartIndex, m_tokens[i].StartIndex) : new BracketSearchResult(m_tokens[i].StartIndex, m_tokens[index].StartIndex);
			}

			return null!;
		}

		/// <summary>
		/// Gives every token of the same kind and text, ignoring case, including the one under the
		/// offset. So "Sales" and "SALES" are one name, but an identifier and a string token are
		/// never grouped together.
		/// </summary>
		public IList<CodeReference> FindReferences(int offset)
		{
			if (LookupTokenCore(offset) is not { } token || !IsName(token))
				return null!;
			// The length is StopIndex - StartIndex + 1 because ANTLR stop indexes are inclusive: a
			// token at 5..9 is 5 characters long.
			return m_tokens.Where(t => t.Type == token.Type && string.Equals(t.Text, token.Text, StringComparison.OrdinalIgnoreCase))
				.Select(t => new CodeReference(t.StartIndex, t.StopIndex - t.StartIndex + 1)).ToList();
		}

		public object GetToolTipFromOffset(int offset)
		{
			// An error covering the offset wins over the name's description, so a rejected name
			// shows why it was rejected.
			var error = m_errors.FirstOrDefault(e => e.Offset <= offset && e.Offset + e.Length > offset);
			if (error != null)
				return error.Message;
			if (LookupTokenCore(offset) is { } token && IsName(token))
			{
				// Quotes are trimmed so that a quoted name looks up the same key as the text
				// between its quotes.
				var name = token.Text.Trim('"');
				// A document variable's description is taken before the tooltip provider is asked.
				if (VariableDescriptions != null && VariableDescriptions.TryGetValue(name, out var description))
					return description;
				return ToolTipProvider?.LookupToolTip(name)!;
			}

			return null!;
		}

		public void ReplaceSelection(string newContent, int selectionInNewContentStart, int selectionInNewContentLength) =>
			m_editor?.ReplaceSelection(newContent, selectionInNewContentStart, selectionInNewContentLength);

		public void FocusEditor() => m_editor?.Focus();

		public CodeToken LookupToken(int offset) => ToCodeToken(TokenIndexAt(offset));

		/// <summary>
		/// If the given offset is no longer inside a token the index is -1, so NextToken gives the
		/// first token and PreviousToken gives null.
		/// </summary>
		public CodeToken NextToken(CodeToken token) => ToCodeToken(TokenIndexAt(token.Offset) + 1);

		public CodeToken PreviousToken(CodeToken token) => ToCodeToken(TokenIndexAt(token.Offset) - 1);

		/// <summary>
		/// The completions stay open while the caret is at the end of a name being typed.
		/// </summary>
		public bool ContinueCompletions(int caretOffset) => LookupTokenCore(caretOffset - 1) is { } token && IsName(token) && token.StopIndex + 1 == caretOffset;

		public Task<CompletionResult> LoadCompletions(int caretOffset, CancellationToken cancellationToken)
		{
			var token = LookupTokenCore(caretOffset - 1);
			// The prefix is the name token that ends exactly at the caret. With the caret inside a
			// name or after a non-name token the prefix is empty and every name is offered.
			// Example: text "sal" with the caret at 3 gives prefix "sal" and start 0.
			var prefix = token != null && IsName(token) && token.StopIndex + 1 == caretOffset ? token.Text : string.Empty;
			int start = caretOffset - prefix.Length;
			// Variables, entities and lists are merged, filtered by prefix, then deduplicated and
			// sorted ignoring case, so a name found in two sources appears once.
			var names = (VariableDescriptions?.Keys ?? Enumerable.Empty<string>())
				.Concat(DocumentEntities?.Keys ?? Enumerable.Empty<string>())
				.Concat(DocumentLists?.Keys ?? Enumerable.Empty<string>())
				.Where(n => n.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
				.Distinct(StringComparer.OrdinalIgnoreCase)
				.OrderBy(n => n, StringComparer.OrdinalIgnoreCase)
				.ToList();
			return Task.FromResult(new CompletionResult(start, prefix.Length, names));
		}

		private void OnTextChanged(object? sender, EventArgs e) => Update();

		/// <summary>
		/// Reads the text again: its tokens, then its errors.
		/// </summary>
		private void Update()
		{
			// With no editor the text is empty, which yields no tokens and no errors.
			var text = m_editor?.Text ?? string.Empty;
			// One listener collects both lexer and parser errors into a single list.
			var errorListener = new ErrorListener<ErrorData>(ErrorData.Create);
			var lexer = new FormulaLanguageLexer(new AntlrInputStream(text));
			// Removing ANTLR's default console listeners leaves the shared listener as the only
			// place errors go.
			lexer.RemoveErrorListeners();
			lexer.AddErrorListener(errorListener);
			var tokenStream = new CommonTokenStream(lexer);
			var parser = new FormulaLanguageParser(tokenStream);
			parser.RemoveErrorListeners();
			parser.AddErrorListener(errorListener);
			// Empty text is not parsed, so an empty editor reports no error for a missing formula.
			if (text.Length > 0)
			{
				if (IsEditingFunctionDeclaration || IsEditingGlobalFunctionDeclaration)
					parser.singleFunctionDeclaration();
				else
					parser.formula();
			}

			// Fill pulls every remaining token, so the list covers the whole text even where the
			// parser stopped reading early.
			tokenStream.Fill();
			m_tokens = tokenStream.GetTokens().Where(t => t.Type != TokenConstants.EOF).ToList();

			var errors = errorListener.Errors.ToList();
			// The formula checks run only on syntactically clean formulas that have a context;
			// declarations and broken text get syntax errors alone.
			if (errors.Count == 0 && text.Length > 0 && ParseContext != null && !IsEditingFunctionDeclaration && !IsEditingGlobalFunctionDeclaration)
				errors.AddRange(new FormulaProvider(m_builtInFunctions).Parse(new ParseFormulaConfiguration { Context = ParseContext }, text).Errors);

			// Parser and formula errors become text offsets first; the tooltip provider's checks
			// are added after them.
			m_errors = errors.Select(e => ToCodeError(e, text)).ToList();
			foreach (var token in m_tokens.Where(t => t.Type == FormulaLanguageLexer.IDENTIFIER || t.Type == FormulaLanguageLexer.STRING))
			{
				// A name the tooltip provider rejects is marked over its whole token, including
				// its quotes.
				if (ToolTipProvider != null && !ToolTipProvider.IsValid(token.Text.Trim('"'), out var message))
					m_errors.Add(new CodeError(token.StartIndex, token.StopIndex - token.StartIndex + 1, message));
			}

			// Listeners hear of the new errors before the redraw recolours the text from the new
			// tokens.
			ErrorsChanged?.Invoke(this, EventArgs.Empty);
			m_editor?.TextArea.TextView.Redraw();
		}

		private CodeError ToCodeError(ErrorData error, string text)
		{
			// An error with a start token covers from its start to the end of the stop token, at
			// least one character. Example: start 4 and a stop token ending at 6 give length 3.
			if (error.StartToken is { } start && start.StartIndex >= 0)
			{
				var stop = error.StopToken ?? start;
				return new CodeError(start.StartIndex, Math.Max(1, stop.StopIndex - start.StartIndex + 1), error.Message);
			}

			// A lexer error has no token: it stands at its line and column.
			var document = new TextDocument(text);
			// ANTLR columns count from zero while AvalonEdit columns count from one, hence the +1.
			return new CodeError(document.GetOffset(error.Line, error.Column + 1), 1, error.Message);
		}

		/// <summary>
		/// Index of the token whose inclusive range covers the offset, or -1 for a gap, a position
		/// past the end, or no tokens.
		/// </summary>
		private int TokenIndexAt(int offset)
		{
			for (int i = 0; i < m_tokens.Count; i++)
			{
				if (m_tokens[i].StartIndex <= offset && m_tokens[i].StopIndex >= offset)
					return i;
			}

			return -1;
		}

		private IToken? LookupTokenCore(int offset) => TokenIndexAt(offset) is var index && index >= 0 ? m_tokens[index] : null;

		private CodeToken ToCodeToken(int index)
		{
			if (index < 0 || index >= m_tokens.Count)
				return null!;
			var token = m_tokens[index];
			return new CodeToken(TokenType(index), token.StartIndex, token.Text);
		}

		private CodeTokenType TokenType(int index)
		{
			var token = m_tokens[index];
			// This kind is used both for colouring and for CodeToken; token types not listed here
			// count as Operator.
			switch (token.Type)
			{
				case FormulaLanguageLexer.IDENTIFIER:
					// Example: in "sum(x)", sum is followed by LPAREN and is a Call, while x is an
					// Identifier.
					return index + 1 < m_tokens.Count && m_tokens[index + 1].Type == FormulaLanguageLexer.LPAREN ? CodeTokenType.Call : CodeTokenType.Identifier;
				case FormulaLanguageLexer.MACRONAME:
					return CodeTokenType.Call;
				case FormulaLanguageLexer.STRING:
					return CodeTokenType.Identifier;
				case FormulaLanguageLexer.NUMBER:
					return CodeTokenType.Number;
				case FormulaLanguageLexer.AND:
				case FormulaLanguageLexer.OR:
				case FormulaLanguageLexer.NOT:
					return CodeTokenType.Keyword;
				case FormulaLanguageLexer.LBRACE:
				case FormulaLanguageLexer.RBRACE:
				case FormulaLanguageLexer.DIGITS:
				case FormulaLanguageLexer.REV_PLUS:
				case FormulaLanguageLexer.REV_MINUS:
				case FormulaLanguageLexer.COLON:
				case FormulaLanguageLexer.REV_COMMA:
				case FormulaLanguageLexer.NOW:
				case FormulaLanguageLexer.DOC:
					return CodeTokenType.Revision;
				default:
					return CodeTokenType.Operator;
			}
		}

		/// <summary>
		/// These three kinds count as names for references, tooltips and completions; the tooltip
		/// provider's checks in Update cover only identifiers and strings.
		/// </summary>
		private static bool IsName(IToken token) => token.Type == FormulaLanguageLexer.IDENTIFIER || token.Type == FormulaLanguageLexer.STRING || token.Type == FormulaLanguageLexer.MACRONAME;

		/// <summary>
		/// Colours the tokens by their kind.
		/// </summary>
		private sealed class Colorizer : DocumentColorizingTransformer
		{
			private readonly FormulaCodeEditorLanguage m_language;

			public Colorizer(FormulaCodeEditorLanguage language)
			{
				m_language = language;
			}

			/// <summary>
			/// Runs for every line being drawn over the whole token list and clips each token to
			/// that line, so a token that spans lines is coloured piece by piece.
			/// </summary>
			protected override void ColorizeLine(DocumentLine line)
			{
				var tokens = m_language.m_tokens;
				for (int i = 0; i < tokens.Count; i++)
				{
					int start = Math.Max(tokens[i].StartIndex, line.Offset);
					int end = Math.Min(tokens[i].StopIndex + 1, line.EndOffset);
					// Tokens that end before the line or start after it clip to an empty range and
					// are skipped.
					if (start >= end)
						continue;
					// Operator tokens map to null and keep the editor's default foreground.
					Brush? brush = m_language.TokenType(i) switch
					{
						CodeTokenType.Call => Brushes.RoyalBlue,
						CodeTokenType.Number => Brushes.Purple,
						CodeTokenType.Keyword => Brushes.Blue,
						CodeTokenType.Revision => Brushes.Gray,
						CodeTokenType.Identifier => Brushes.DarkGreen,
						_ => null,
					};
					if (brush != null)
						ChangeLinePart(start, end, e => e.TextRunProperties.SetForegroundBrush(brush));
				}
			}
		}
	}
}
