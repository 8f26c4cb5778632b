/*
 * Root of the dynamic text properties. It holds the expression, the context and the parse context,
 * and its TryGetValue runs Validate before the subclass's override, returning null when validation
 * fails. Its helpers report errors onto the expression. Not-found errors carry the
 * PropertyNotFound code, and the default messages quote the property token's text.
 */
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.DynamicText.Expressions;
using ZallaRen.Analytics.DynamicText.PropertyValues;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.DynamicText.Properties
{
    internal abstract class Property
    {
        protected Property(Expression expression, IExpressionContext context,
            DynamicTextParser.PropertyContext propertyContext)
        {
            this.Expression = expression;
            Context = context;
            PropertyContext = propertyContext;
        }

        protected Expression Expression { get; }
        protected IExpressionContext Context { get; }
        protected DynamicTextParser.PropertyContext PropertyContext { get; }

        /// <summary>
        /// Callers go through this method, so an override is never reached when Validate fails.
        /// </summary>
        public Task<PropertyValue> TryGetValue(CachePreference cachePreference, CancellationToken cancellationToken)
        {
            if (!Validate())
            {
                return Task.FromResult<PropertyValue>(null);
            }

            return TryGetValueOverride(cachePreference, cancellationToken);
        }

        protected abstract Task<PropertyValue> TryGetValueOverride(CachePreference cachePreference,
            CancellationToken cancellationToken);

        protected virtual bool Validate() => true;

        /// <summary>
        /// Plain errors carry no error code, unlike the not-found reports below.
        /// </summary>
        protected void ReportError(string message, Antlr4.Runtime.IToken token)
        {
            Expression.ReportError(new TextErrorData(message, token));
        }

        public void ReportPropertyNotFound(Antlr4.Runtime.IToken symbol)
        {
            // With no parse context or no property token, the name in the message is empty.
            ReportPropertyNotFound(symbol, $"Property {PropertyContext?.PROPERTY()?.Symbol.Text} not found.");
        }
        
        public void ReportPropertyNotFound(Antlr4.Runtime.IToken symbol, string message)
        {
            Expression.ReportError(new TextErrorData(message, symbol, TextError.PropertyNotFound));
        }

        public void ReportIndexNotAllowed(Antlr4.Runtime.IToken symbol)
        {
            ReportError($"Index operator is not allowed after {PropertyContext?.PROPERTY()?.Symbol.Text}.", symbol);
        }
    }
}
