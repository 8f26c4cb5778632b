/*
 * A tree of text groups; each holds items and child groups and derives an expression context from
 * a parent context.
 */
using System.Collections.Generic;

namespace ZallaRen.Analytics.DynamicText
{
    public interface IDynamicTextGroup
    {
        IEnumerable<IDynamicTextGroup> Children { get; }
        IEnumerable<IDynamicTextItem> Items { get; }

        IExpressionContext CreateContext(IExpressionContext context);
    }
}
