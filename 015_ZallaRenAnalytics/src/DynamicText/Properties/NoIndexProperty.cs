/*
 * Base for properties that take no indexer: validation reports an indexer as not allowed at its
 * token and fails; otherwise it defers to the base check.
 */
using ZallaRen.Analytics.DynamicText.Expressions;

namespace ZallaRen.Analytics.DynamicText.Properties
{
    internal abstract class NoIndexProperty : Property
    {
        protected NoIndexProperty(Expression expression, IExpressionContext context, 
            DynamicTextParser.PropertyContext propertyContext) : base(expression, context, propertyContext)
        {
        }

        /// <summary>
        /// Failing here makes TryGetValue return null before the override runs.
        /// </summary>
        protected override bool Validate()
        {
            if (PropertyContext?.INDEX() != null)
            {
                ReportIndexNotAllowed(PropertyContext.INDEX().Symbol);
                return false;
            }

            return base.Validate();
        }
    }
}
