/*
 * Stands in for text that could not be parsed, owning an empty annotation map of its own, with
 * nothing to prepare and no value.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.DynamicText.PropertyValues;
using ZallaRen.Communication;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.DynamicText.Expressions
{
    internal sealed class InvalidExpression : Expression
    {
        public InvalidExpression()
            : base(ExpressionType.Invalid, new Dictionary<IRuleNode, Annotation>())
        {
        }

        // Text that could not be parsed has nothing to prepare and no value.
        protected override Task PrepareOverride(IExpressionContext context, CachePreference cachePreference, CancellationToken cancellationToken) => Task.CompletedTask;

        /// <summary>
        /// Evaluation always yields null, so no value is produced for unparsable text.
        /// </summary>
        internal override PropertyValue EvaluateCore(IExpressionContext context) => null;
    }
}
