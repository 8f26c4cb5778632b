/*
 * Returns the deepest rule context whose inclusive character span contains an offset, searching
 * children depth-first and taking the first match.
 */
using Antlr4.Runtime;

namespace ZallaRen.Common.AntlrHelpers
{
	public static class ParserRuleContextExtensions
	{
		public static ParserRuleContext FindContext(this ParserRuleContext context, int offset)
		{
			ArgumentNullExceptionEx.ThrowIfNull(context, "context");

			// Outside the span the result is null, so the parent goes on to try its next child.
			if (context.Start.StartIndex > offset || context.Stop.StopIndex < offset)
				return null;

			foreach (var child in context.children)
			{
				var parserRuleContext = child as ParserRuleContext;

				var found = parserRuleContext?.FindContext(offset);
				if (found != null)
					return found;
			}

			return context;
		}
	}
}
