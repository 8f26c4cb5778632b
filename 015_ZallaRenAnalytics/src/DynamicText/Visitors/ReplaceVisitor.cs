using System.Globalization;
using System.Text;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.DynamicText.Visitors
{
	/// <summary>
	/// Replaces properties in a side-by-side database if they can be translated to side-by-side properties.
	/// </summary>
	internal sealed class ReplaceVisitor : DynamicTextParserBaseVisitor<bool>
	{
		/// <summary>
		/// The visitor copies the source text through in order; text from m_index onward has not
		/// yet been written to the builder, so every splice must start at m_index.
		/// </summary>
		private readonly ICharStream m_inputStream;
		private readonly ParsedText m_owner;
		private readonly CultureInfo m_culture;
		private readonly IReadOnlyDictionary<string, string> m_replacements;
		private readonly StringBuilder m_stringBuilder = new StringBuilder();
		private int m_index;
		private Expression m_expression;

		public ReplaceVisitor(ICharStream inputStream, ParsedText owner, CultureInfo culture, IReadOnlyDictionary<string, string> replacements)
		{
			m_inputStream = inputStream;
			m_owner = owner;
			m_culture = culture;
			m_replacements = replacements;
		}

		protected override bool DefaultResult => true;

		/// <summary>
		/// Once a child returns false, the remaining siblings are skipped, so a rejected expression
		/// stops the walk of its parent.
		/// </summary>
		protected override bool ShouldVisitNextChild(Antlr4.Runtime.Tree.IRuleNode node, bool currentResult)
		{
			return currentResult;
		}

		/// <summary>
		/// Results are ORed, so a node counts as handled if any child was.
		/// </summary>
		protected override bool AggregateResult(bool aggregate, bool nextResult)
		{
			return aggregate | nextResult;
		}

		public override bool VisitDynamicText(DynamicTextParser.DynamicTextContext context)
		{
			bool result = base.VisitDynamicText(context);
			// Copies the tail left after the last splice; with no splices this is the whole input.
			if (m_index < m_inputStream.Size)
			{
				m_stringBuilder.Append(m_inputStream.GetText(new Interval(m_index, m_inputStream.Size - 1)));
			}
			return result;
		}

		public override bool VisitExpression(DynamicTextParser.ExpressionContext context)
		{
			m_expression = m_owner.Expressions[context];
			try
			{
				// only visit series expressions
				if (m_expression.ExpressionType != ExpressionType.Series || m_expression.Errors?.Count > 0)
				{
					return false;
				}
				return base.VisitExpression(context);
			}
			finally
			{
				// Cleared in finally so a later property never sees a stale expression, even after
				// an exception.
				m_expression = null;
			}
		}

		public override bool VisitProperty(DynamicTextParser.PropertyContext context)
		{
			// process root names e.g. equity.csny, we really only need to replace root property names
			if (context.root)
			{
				var id = context.PROPERTY()?.Symbol;
				if (id != null)
				{
					string name = id.Text;

					// get the replaced property name, fall back to source environment properties.
					if (!m_replacements.TryGetValue(name.ToUpperInvariant(), out string newName))
					{
						// if we cant convert a side-by-side property to a prime property, and we are in an invariant culture
						// mode, replace with any additional properties with the 'e:' prefix.
						if (object.Equals(m_culture, CultureInfo.InvariantCulture))
						{
							// Invariant culture marks the side-by-side pass, so an untranslated
							// name keeps its source meaning behind the prefix.
							newName = "e:" + name;
						}
						else if (name.StartsWith("e:", StringComparison.OrdinalIgnoreCase))
						{
							// remove e: prefix while not in invariant mode.
							newName = name.Substring(2);
						}
						else
						{
							// guarantee the property cant be resolved
							newName = "notfound";
						}
					}
					// Copies the untouched text before the name, then skips past the old name, so
					// the original is never emitted as well.
					int start = id.StartIndex;
					if (start > m_index)
					{
						m_stringBuilder.Append(m_inputStream.GetText(new Interval(m_index, start - 1)));
					}
					m_stringBuilder.Append(newName);
					m_index = id.StopIndex + 1;
				}
			}

			// process indexers
			if (context.INDEX() is ITerminalNode i && m_owner.Annotations.TryGetValue(context, out Annotation a))
			{
				FormatIndex(i, a);
			}

			return base.VisitProperty(context);
		}

		private void FormatIndex(ITerminalNode indexNode, Annotation annotation)
		{
			if (annotation.PointInTime != null)
			{
				// Invariant output must round-trip, so it avoids the culture-specific
				// point-in-time text.
				string result = object.Equals(m_culture, CultureInfo.InvariantCulture) ? annotation.PointInTime.ToInvariantString() : annotation.PointInTime.ToString(m_culture);
				AppendIndex(indexNode, result);
			}
			else if (annotation.Index.HasValue)
			{
				AppendIndex(indexNode, annotation.Index.Value.ToString(m_culture));
			}
		}

		private void AppendIndex(ITerminalNode indexNode, string index)
		{
			int start = indexNode.Symbol.StartIndex;
			if (start > m_index)
			{
				m_stringBuilder.Append(m_inputStream.GetText(new Interval(m_index, start - 1)));
			}
			// The whole indexer token, brackets included, is replaced, so the brackets are written
			// back here.
			m_stringBuilder.Append('[').Append(index).Append(']');
			m_index = indexNode.Symbol.StopIndex + 1;
		}

		public override string ToString()
		{
			return m_stringBuilder.ToString();
		}
	}
}
