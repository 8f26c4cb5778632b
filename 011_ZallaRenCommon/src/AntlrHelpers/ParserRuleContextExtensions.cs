using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

using JetBrains.Annotations;

namespace ZallaRen.Common.AntlrHelpers
{
    /// <summary>
    /// Extension methods for <see cref="ParserRuleContext"/>.
    /// </summary>
    public static class ParserRuleContextExtensions
    {
        /// <summary>
        /// Finds the <see cref="ParserRuleContext"/> at the specified offset.
        /// </summary>
        /// <param name="context">The context to examine.</param>
        /// <param name="offset">The offset.</param>
        /// <returns>The <see cref="ParserRuleContext"/> closest to the specified offset</returns>
        public static ParserRuleContext FindContext([CanBeNull] this ParserRuleContext context, int offset)
        {
            // A null context throws instead of returning null.
            ArgumentNullExceptionEx.ThrowIfNull(context, nameof(context));

            // StartIndex and StopIndex are inclusive character offsets. Returning null here lets
            // the caller try the next sibling.
            if (context.Start.StartIndex > offset || context.Stop.StopIndex < offset)
            {
                return null;
            }

            // Depth first: the first child rule containing the offset wins, so the deepest
            // matching rule is returned. Terminal children are skipped.
            foreach (IParseTree child in context.children)
            {
                if (child is ParserRuleContext childContext)
                {
                    var result = FindContext(childContext, offset);

                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            // No child rule contains the offset, for example when it falls on a token, so this
            // context is the closest one.
            return context;
        }
    }
}
