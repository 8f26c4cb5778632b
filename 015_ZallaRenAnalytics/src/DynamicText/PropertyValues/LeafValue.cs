/*
 * Abstract base for property values that have no sub-properties and are formatted directly. It
 * supplies conditional true/false/missing text, number formatting by explicit format, format group
 * or default precision, and annotation with the property name and comment. Subclasses call
 * TryEvaluateConditional and EvaluateObservationValues from their FormatValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using Antlr4.Runtime;

namespace ZallaRen.Analytics.DynamicText.PropertyValues
{
    internal abstract class LeafValue : PropertyValue
    {
        private readonly string m_propertyName;
        private readonly string m_propertyComment;

        protected LeafValue(Expression expression, string propertyName, string propertyComment) : base(expression)
        {
            m_propertyName = propertyName;
            m_propertyComment = propertyComment;
        }

        /// <summary>
        /// A leaf cannot be navigated further: any named sub-property is reported as not found, and
        /// the result is always null.
        /// </summary>
        public sealed override Task<PropertyValue> TryGetPropertyValue(DynamicTextParser.PropertyContext propertyContext,
                CachePreference cachePreference, CancellationToken cancellationToken)
        {
            var text = propertyContext.PROPERTY()?.Symbol.Text;
            if (!string.IsNullOrEmpty(text))
            {
                ReportPropertyNotFound(text, propertyContext.PROPERTY().Symbol);
            }

            return Task.FromResult<PropertyValue>(null);
        }

        /// <summary>
        /// Returns false when neither ConditionTrue nor ConditionFalse is given, so the caller
        /// falls back to normal formatting.
        /// </summary>
        protected bool TryEvaluateConditional<T>(IEnumerable<T> values, Func<T, bool?> func,
            out IReadOnlyCollection<string> result)
        {
            result = null;
            var hasConditionFalse = Expression.Parameters.TryGetValue(ExpressionParameter.ConditionFalse, out var cf);
            var hasConditionTrue = Expression.Parameters.TryGetValue(ExpressionParameter.ConditionTrue, out var ct);
            if (!hasConditionFalse && !hasConditionTrue)
            {
                return false;
            }

            var falseValue = cf.value != null ? QuotedText.Unescape(cf.value) : null;
            var trueValue = ct.value != null ? QuotedText.Unescape(ct.value) : null;
            var missing = Expression.Parameters.TryGetValue(ExpressionParameter.Missing, out var m) && m.value != null
                ? QuotedText.Unescape(m.value)
                : null;
            // true maps to trueValue and false to falseValue. A null maps to the Missing text if
            // given, otherwise to falseValue. Distinct collapses repeats: true, false, null with
            // "yes"/"no" and no Missing give ["yes","no"]. An unset branch yields null.
            result = values.Select(func)
                .Select(r => r != null || missing == null ? r.GetValueOrDefault() ? trueValue : falseValue : missing)
                .Distinct().ToList();
            return true;
        }

        protected IReadOnlyCollection<string> EvaluateObservationValues(IExpressionContext context,
            IEnumerable<(ObservationValue Value, string SeriesFormatGroup)> valueResult, bool ignoreFormatError)
        {
            var missing = Expression.Parameters.TryGetValue(ExpressionParameter.Missing, out var missingToken) &&
                          missingToken.value != null
                ? QuotedText.Unescape(missingToken.value)
                : null;
            var format = Expression.Parameters.TryGetValue(ExpressionParameter.Format, out var formatToken) &&
                         formatToken.value != null
                ? QuotedText.Unescape(formatToken.value)
                : null;
            try
            {
                // ToList forces evaluation inside the try; a lazy sequence would throw its
                // FormatException after the catch had been left.
                return valueResult.Select(v =>
                {
                    // Missing text, when given, takes precedence over every formatting rule.
                    if (v.Value.IsMissing && missing != null)
                    {
                        return missing;
                    }

                    // An explicit format applies only to ungrouped expressions. A failure is
                    // rethrown unless format errors are ignored, in which case group formatting
                    // below is used.
                    if (Expression.FormatGroupName == null && format != null) // Not grouped and has format
                    {
                        try
                        {
                            return v.Value.ToString(format, context.OutputCulture, context.MagnitudeNameProvider);
                        }
                        catch (FormatException)
                        {
                            if (!ignoreFormatError)
                            {
                                throw;
                            }
                        }
                    }

                    // The expression's own format group overrides each value's series group.
                    var formatGroup = Expression.FormatGroupName ?? v.SeriesFormatGroup;
                    if (context.FormattedObservationValues.TryGetValue(formatGroup, out var formattedValues) &&
                        formattedValues.TryGetValue(v.Value, out var result))
                    {
                        return result;
                    }

                    // Without precomputed text, a group's significant digits give e.g. "A4" for 4
                    // digits; an unknown group falls back to "A3" with the context's thousand
                    // separator setting.
                    return context.FormattingGroups.TryGetValue(formatGroup, out var significantDigits)
                        ? v.Value.ToString("A" + significantDigits,
                            context.OutputCulture, context.MagnitudeNameProvider)
                        : v.Value.ToString("A3",
                            context.OutputCulture, context.MagnitudeNameProvider, context.UseThousandSeparator);
                }).ToList();
            }
            catch (FormatException e)
            {
                // Reports the error at the Format parameter's position and returns null instead of
                // a list.
                ReportError(new TextErrorData(e.Message, formatToken.Item2, e));
                return null;
            }
        }

        /// <summary>
        /// Copies the stored property name and comment onto the annotation; nothing is awaited.
        /// </summary>
        public override Task Annotate(Annotation annotation, CancellationToken cancellationToken)
        {
            annotation.PropertyName = m_propertyName;
            annotation.PropertyComment = m_propertyComment;
            return Task.FromResult(false);
        }
    }
}
