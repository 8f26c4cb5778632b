/*
 * Holds a parsed dynamic text: the parse tree, one Expression per expression node, annotations and
 * parse errors. Callers must await Prepare before calling Evaluate, because Prepare sets the flag
 * that Evaluate checks. Evaluate walks the top-level atoms, copying literal text and appending
 * each evaluated expression value. Replace instead rebuilds the source through ReplaceVisitor, or
 * returns the raw input when any error exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.DynamicText.Visitors;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using ZallaRen.Communication;
using ZallaRen.Common;

namespace ZallaRen.Analytics.DynamicText {
public sealed class ParsedText {

	internal ParsedText(
		DynamicTextParser.DynamicTextContext context,
		Dictionary<Antlr4.Runtime.Tree.IRuleNode, Annotation> annotations,
		Dictionary<DynamicTextParser.ExpressionContext, Expression> expressions,
		IReadOnlyCollection<TextErrorData> errors,
		string sourceText = null) {
		this.Expressions = expressions;
		this.Context = context;
		this.Annotations = annotations;
		this.Errors = errors;
		this.SourceText = sourceText;
	}

	/// <summary>
	/// Leaves Context, Annotations and Expressions null; Evaluate returns from its error branch
	/// before reading them when Errors is non-empty.
	/// </summary>
	public ParsedText(IReadOnlyCollection<TextErrorData> errors) {
		this.Errors = errors;
	}

	[CLSCompliant(false)]
	public DynamicTextParser.DynamicTextContext Context { get; }
	public Dictionary<Antlr4.Runtime.Tree.IRuleNode, Annotation> Annotations { get; }
	[CLSCompliant(false)]
	public Dictionary<DynamicTextParser.ExpressionContext, Expression> Expressions { get; }
	public IReadOnlyCollection<TextErrorData> Errors { get; }
	public string SourceText { get; }

	/// <summary>
	/// Shares the same tree and dictionaries, and the copy starts unprepared, so it needs its own
	/// Prepare call.
	/// </summary>
	public ParsedText Clone() {
		return new ParsedText(this.Context, this.Annotations, this.Expressions, this.Errors, this.SourceText);
	}

	public string Replace(CultureInfo culture, IReadOnlyDictionary<string, string> replacements) {
		var stream = this.Context.Start.InputStream;

		// If the text does not parse we should return the raw text instead.
		if (Errors?.Count > 0 || this.Expressions.Values.Any((e => e.Errors?.Count > 0)))
			return stream.GetText(new Interval(0, stream.Size));

		ReplaceVisitor visitor = new ReplaceVisitor(stream, this, culture, replacements);
		this.Context.Accept(visitor);
		return visitor.ToString();
	}

	/// <summary>
	/// The flag is set before the returned tasks finish. Only atoms whose expression node has an
	/// entry in Expressions are prepared.
	/// </summary>
	public Task Prepare(IExpressionContext context, CachePreference cachePreference, CancellationToken cancellationToken) {
		this.m_isPrepared = true;

		List<Task> tasks = new List<Task>();

		foreach (DynamicTextParser.AtomContext atomContext in this.Context.atom()) {
			DynamicTextParser.ExpressionContext expressionContext = atomContext.expression();
			if (expressionContext != null && this.Expressions.TryGetValue(expressionContext, out Expression expression))
				tasks.Add(expression.Prepare(context, cachePreference, cancellationToken));
		}

		// Ensure we don't pass an empty list to WhenAll
		if (tasks.Count == 0)
			return Task.FromResult(true);

		return Task.WhenAll(tasks);
	}

	public async Task<string> Evaluate(IExpressionContext context, bool itemAlwaysEmptyIfError, CancellationToken cancellationToken) {
		if (this.Errors?.Count > 0) {
			if (itemAlwaysEmptyIfError)
				return string.Empty;
			else
				return $"<{this.Errors.First().Message}>";
		}

		if (!this.m_isPrepared)
			throw new InvalidOperationException("Must have been prepared.");

		var sb = StringBuilderCache.GetOrCreate(16);
		foreach (var child in this.Context.atom()) {
			var text = child.TEXT();
			if (text != null)
				sb.Append(text.Symbol.Text.Replace("{{", "{"));
			else {
				var expressionContext = child.expression();
				var expression = this.Expressions[expressionContext];
				var value = await expression.Evaluate(context, cancellationToken).ConfigureAwait(false);

				// An expression is reported as failed only when it yields null and has errors; a
				// non-null value is appended even if errors exist.
				if (value is null && expression.Errors?.Count > 0) {
					if (itemAlwaysEmptyIfError)
						continue;
					else {
						var message = expression.Errors.Select(ex => ex.Message).First();
						sb.Append('<').Append(message).Append('>');
						continue;
					}
				}
				
				// The prefix delimiter is added only when earlier output exists and the value is
				// not blank, so leading or empty values get no separator.
				if (sb.Length > 0
					&& !string.IsNullOrWhiteSpace(value)
					&& expression.TryGetPrefixDelimiter(out (string Value, IToken Token) delimiter))
					sb.Append(delimiter.Value.Unescape());
					
				sb.Append(value);
			}
		}

		return StringBuilderCache.GetStringAndReturn(sb);
	}

	private bool m_isPrepared;
}
}
