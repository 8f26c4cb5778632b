using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

namespace ZallaRen.AntlrHelpers;

public static class ParserRuleContextExtensions
{
    /// <summary>
    /// Returns the innermost context below the specified node whose source range contains
    /// the specified offset, or null if the node itself does not contain it.
    /// </summary>
    public static ParserRuleContext? FindContext
        (
            this ParserRuleContext context,
            int offset
        )
    {
        // Null context throws before Start or Stop is read.
        ArgumentNullExceptionEx.ThrowIfNull(context, nameof(context));

        // Bounds are inclusive at both ends; a token covering the offset at either edge counts as
        // containing it.
        if (context.Start.StartIndex > offset ||
            context.Stop.StopIndex < offset)
        {
            return null;
        }

        // The first child that contains the offset wins, so the search goes depth first and left
        // to right.
        foreach (var childContext in context.children)
        {
            if (childContext is ParserRuleContext prc &&
                FindContext(prc, offset) is { } match)
            {
                return match;
            }
        }

        // No child rule contains the offset, so this node is the innermost match.
        return context;
    }
}
