using System.Collections.Generic;
using ZallaRen.Communication;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.DynamicText.Expressions
{
    /// <summary>
    /// Placeholder for text that could not be parsed into an expression; it starts with its own
    /// empty annotation map.
    /// </summary>
    internal sealed class InvalidExpression : Expression
    {
        public InvalidExpression()
            : base(ExpressionType.Invalid, new Dictionary<IRuleNode, Annotation>())
        {
        }
    }
}
